namespace Lanvano.Backend.Client
{
    /// <summary>
    /// Adding a friend sends them an invite; they become a friend once they accept it.
    /// </summary>
    public class AddFriendResult : ResultBase
    {
        public string InviteId;
        public string Username;
    }
}
