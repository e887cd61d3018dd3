/*
 * An e-mail answer whose ToString, inherited from ResultBase, gives its JSON form.
 */
namespace Lanvano.Backend.Client
{
    public class SetUserEmailResult : ResultBase
    {
        public string Email;
    }
}
