/*
 * Body that ClientApi.ForgottenPassword posts: the account's email address.
 */
namespace Lanvano.Backend.Client
{
    public class ForgottenPasswordRequest
    {
        public string Email;
    }
}
