/*
 * A profile answer whose ToString, inherited from ResultBase, gives its JSON form.
 */
namespace Lanvano.Backend.Client
{
    public class UserProfileResult : ResultBase
    {
        public UserProfileModel Profile;
    }
}
