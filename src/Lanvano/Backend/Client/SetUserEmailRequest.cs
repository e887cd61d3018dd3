/*
 * Carries a single e-mail string; no format check is made here.
 */
namespace Lanvano.Backend.Client
{
    public class SetUserEmailRequest
    {
        public string Email;
    }
}
