/*
 * One user in friend lists and accepted invites: id and username.
 */
namespace Lanvano.Backend.Client
{
    public class FriendModel
    {
        public string UserId;
        public string Username;
    }
}
