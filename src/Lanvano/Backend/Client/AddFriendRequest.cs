/*
 * Body that ClientApi.AddFriend posts: the username of the user to invite.
 */
namespace Lanvano.Backend.Client
{
    public class AddFriendRequest
    {
        public string Username;
    }
}
