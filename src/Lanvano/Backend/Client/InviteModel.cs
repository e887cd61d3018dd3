/*
 * One pending invite: its id and the sender's id and username.
 */
namespace Lanvano.Backend.Client
{
    public class InviteModel
    {
        public string InviteId;
        public string FromUserId;
        public string FromUsername;
    }
}
