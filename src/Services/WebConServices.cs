using dorbenor.webcon.core.Provider;
using RestSharp;
using RestSharp.Authenticators.OAuth2;

namespace dorbenor.webcon.core.Services;
public class WebConServices : BaseServices
{
    private readonly string _token;

    /// <summary>
    /// The base constructor already built a client before _token was set, so the client is built
    /// again here with the token.
    /// </summary>
    public WebConServices(string token) 
    {
        _token = token;
        InitializeRestClient();
    }
    /// <summary>
    /// Every request from this client sends "Authorization: Bearer &lt;token&gt;".
    /// </summary>
    protected override void InitializeRestClient()
    {
        // RestClient
        _options = new RestClientOptions(_baseUrl)
        {
            Authenticator = new OAuth2AuthorizationRequestHeaderAuthenticator(
            _token, "Bearer")
        };

        _client = new RestClient(_options);
    }

    //Description This method is used to get an attachment from webcon
    //
    //Parameters:
    //data Request with the wfd_id, att_id, employee_id and client_id_IpowerID query parameters.
    //
    //Return:
    //WebConResponse with the attachment and its file name;
    public WebConResponse GetAttachment(WebConRequest data)
    {
        // The relative path is joined to the configured base address.
        var request = new RestRequest("api/attachments", Method.Get);

        request.AddQueryParameter("wfd_id", data.Wfd_id);
        request.AddQueryParameter("att_id", data.Att_id);
        request.AddQueryParameter("employee_id", data.Employee_id);
        request.AddQueryParameter("client_id_IpowerID", data.Client_id_IpowerID);

        return Execute<WebConResponse>(request);
    }
}
