using Newtonsoft.Json;

namespace Lanvano.Backend.Client
{
    /// <summary>
    /// A server answer; it prints as the JSON it was read from, which is how the callers log it.
    /// </summary>
    public abstract class ResultBase
    {
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
