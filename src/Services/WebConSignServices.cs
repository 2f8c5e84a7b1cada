/*
 * Logs in to the WebCon API with the configured user and password and stores the returned token in
 * DependencyContainer.Token.
 */
using dorbenor.webcon.core.Provider;
using dorbenor.webcon.core.Worker;
using RestSharp;

namespace dorbenor.webcon.core.Services;
public class WebConSignServices : BaseServices
{
    public WebConSignResponse NewToken()
    {
        IConfigInfoProvider configuration = DependencyContainer.Instance.GetInstance<IConfigInfoProvider>();

        var request = new WebConSignRequest
        {
            Username = configuration.GetWebConApiUser(),
            Password = configuration.GetWebConApiPassword(),
        };

        // składamy żądanie 
        var restRequest = new RestRequest("/api/auth/login", Method.Post);
        restRequest.AddJsonBody(request);

        var response = Execute<WebConSignResponse>(restRequest);

        // A successful response without a token sets the shared token to null.
        DependencyContainer.Token = response.Token;

        return response;
    }
}
