namespace Lanvano.Backend.Client
{
    /// <summary>
    /// Another user, as anyone may see them: no e-mail address or age.
    /// </summary>
    public class RemoteUserResult : ResultBase
    {
        public string UserId;
        public string Username;
        public UserProfileModel Profile;
    }
}
