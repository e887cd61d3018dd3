/*
 * Body that ClientApi.AcceptInvite posts: the id of the invite.
 */
namespace Lanvano.Backend.Client
{
    public class AcceptInviteRequest
    {
        public string InviteId;
    }
}
