/*
 * What ClientApi.GetFriends returns: the session user's friends.
 */
namespace Lanvano.Backend.Client
{
    public class GetFriendsResult : ResultBase
    {
        public FriendModel[] Friends;
    }
}
