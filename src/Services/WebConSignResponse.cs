namespace dorbenor.webcon.core.Services
{
    /// <summary>
    /// Token is read from the login response body.
    /// </summary>
    public class WebConSignResponse : BaseResponse
    {
        /// <summary>
        /// Token JWT
        /// </summary>
        public string Token { get; set; }
    }
}
