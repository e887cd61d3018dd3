using Newtonsoft.Json;
using UnityEngine;

namespace Lanvano.Backend.Client
{
    /// <summary>
    /// A refused or failed request: the HTTP status (0 when no answer came) and the server's message, or the
    /// transport's error when the answer holds none.
    /// </summary>
    public class ErrorResponse
    {
        public int StatusCode;
        public string Message;

        public static ErrorResponse FromWWW(WWW www)
        {
            ErrorResponse response = null;
            try
            {
                response = JsonConvert.DeserializeObject<ErrorResponse>(www.text);
            }
            catch (JsonException)
            {
            }

            if (response == null)
            {
                response = new ErrorResponse();
            }
            if (string.IsNullOrEmpty(response.Message))
            {
                response.Message = www.error;
            }

            string status;
            if (www.responseHeaders.TryGetValue("STATUS", out status))
            {
                string[] parts = status.Split(' ');
                int code;
                if (parts.Length > 1 && int.TryParse(parts[1], out code))
                {
                    response.StatusCode = code;
                }
            }
            return response;
        }

        public override string ToString()
        {
            return StatusCode + ": " + Message;
        }
    }
}
