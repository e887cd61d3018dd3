/*
 * What ClientApi.AcceptInvite returns: the invite's id and the friend it made.
 */
namespace Lanvano.Backend.Client
{
    public class AcceptInviteResult : ResultBase
    {
        public string InviteId;
        public FriendModel Friend;
    }
}
