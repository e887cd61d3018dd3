/*
 * Holds a username, password and age in public fields; nothing here validates them.
 */
namespace Lanvano.Backend.Client
{
    public class RegisterUserRequest
    {
        public string Username;
        public string Password;
        public int Age;
    }
}
