namespace Lanvano.Backend.Client
{
    /// <summary>
    /// The address the password reset was sent to.
    /// </summary>
    public class ForgottenPasswordResult : ResultBase
    {
        public string Email;
    }
}
