namespace Lanvano.Backend.Client
{
    /// <summary>
    /// The invites sent to the signed-in user that they have neither accepted nor rejected.
    /// </summary>
    public class GetPendingInvitesResult : ResultBase
    {
        public InviteModel[] Invites;
    }
}
