/*
 * Wraps a UserProfileModel in a single Profile field and nothing else.
 */
namespace Lanvano.Backend.Client
{
    public class UserProfileRequest
    {
        public UserProfileModel Profile;
    }
}
