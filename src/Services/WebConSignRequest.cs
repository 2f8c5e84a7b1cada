/*
 * Holds the credentials sent as the JSON body of the login request.
 */
using System.ComponentModel.DataAnnotations;


namespace dorbenor.webcon.core.Services
{
    // /api/auth/login
    public class WebConSignRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
