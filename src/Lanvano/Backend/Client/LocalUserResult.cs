namespace Lanvano.Backend.Client
{
    /// <summary>
    /// The signed-in user, as the server answers register, login and me.
    /// </summary>
    public class LocalUserResult : ResultBase
    {
        public string UserId;
        public string Username;
        public string Email;
        public int Age;
        public UserProfileModel Profile;
    }
}
