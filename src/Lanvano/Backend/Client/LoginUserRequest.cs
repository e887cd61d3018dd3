/*
 * Holds a username and password in public fields, with no checks or logic.
 */
namespace Lanvano.Backend.Client
{
    public class LoginUserRequest
    {
        public string Username;
        public string Password;
    }
}
