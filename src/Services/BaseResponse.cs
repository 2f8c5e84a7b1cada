/*
 * Holds the outcome fields that service responses share: success flag, HTTP status and error text.
 */
using System.Net;

namespace dorbenor.webcon.core.Services
{
    public class BaseResponse
    {
        public bool IsSuccessStatusCode { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        /// <summary>
        /// Only code in this assembly can set the message.
        /// </summary>
        public string ErrorMessage { get; internal set; }
    }
}
