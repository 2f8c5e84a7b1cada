/*
 * Provides the shared REST setup for the WebCon API clients: the constructor reads the API address
 * from the registered IConfigInfoProvider and builds a RestClient for it. Execute sends a request
 * and has ValidateResponse copy the HTTP status into the response object. For WebConResponse,
 * Execute also fills in the raw bytes and the file name. Every failure is traced and rethrown as
 * one generic exception.
 */
using Newtonsoft.Json;
using dorbenor.webcon.core.Provider;
using RestSharp;
using System.Diagnostics;
using System.Net;



namespace dorbenor.webcon.core.Services
{
    public class BaseServices
    {
        protected RestClient _client;
        protected readonly string _baseUrl;
        protected RestClientOptions? _options;

        public BaseServices()
        {
            IConfigInfoProvider configuration = DependencyContainer.Instance.GetInstance<IConfigInfoProvider>();

            _baseUrl = configuration.GetWebConApiUrl();

            // This runs from the base constructor, so an override runs before the derived
            // constructor body. WebConServices therefore calls it again once its token is set.
            InitializeRestClient();
        }

        protected virtual void InitializeRestClient()
        {
            // RestClient
            _options = new RestClientOptions(_baseUrl);

            _client = new RestClient(_options);
        }


        protected T Execute<T>(RestRequest request) where T : BaseResponse, new()
        {
            try
            {
                RestResponse<T> response = _client.Execute<T>(request);

                if (!ValidateResponse(response))
                {
                    throw new Exception("Błąd wywołania Api WebCon. Szczegóły w logu programu");
                }

                // The file name comes from the second ';'-separated part of Content-Disposition:
                // 'attachment; filename="a.pdf"' gives 'a.pdf'. Without the header or that part,
                // it stays null.
                if (typeof(T) == typeof(WebConResponse))
                {
                    (response.Data as WebConResponse).Attachment = response.RawBytes;
                    (response.Data as WebConResponse).Filename = response.ContentHeaders.FirstOrDefault(x => x.Name == "Content-Disposition")?.Value.ToString().Split(';').ElementAtOrDefault(1)?.Replace("\"", "").Replace(" filename=", "");
                }

                return response.Data;

            }
            catch (JsonWriterException jsonEx)
            {             
                Trace.WriteLine($"Błąd deserializacji obiektu JSON: {jsonEx.Message}", "Api WebCon");
                throw new Exception("Błąd wywołania Api WebCon. Szczegóły w logu programu");
            }
            catch (Exception ex)
            {
                // The exception thrown for a failed validation also lands here, and the same
                // message replaces every original exception.
                Trace.WriteLine($"Wystąpił wyjątek: {ex.Message}", "Api WebCon");
                throw new Exception("Błąd wywołania Api WebCon. Szczegóły w logu programu");
            }
        }

        protected bool ValidateResponse<T>(RestResponse<T> response) where T : BaseResponse, new()
        {
            // sprawdzamy  stan Data
            if (response.Data == null)
            {
                // A missing body is replaced by an empty T so the status fields can always be set.
                response.Data = new T();
            }

            response.Data.StatusCode = response.StatusCode;
            response.Data.ErrorMessage = response.ErrorMessage;
            response.Data.IsSuccessStatusCode = response.IsSuccessStatusCode;

            if (!response.IsSuccessStatusCode)
            {
                Trace.WriteLine($"Błąd: {response.StatusCode}", "Api WebCon");

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // On a 401 response a new token is requested and stored, but the failed
                    // request is not retried.
                    Trace.WriteLine($"Błąd token wygasł, należy uruchomić metodę jeszcze raz: {response.StatusCode}", "Api WebCon");
                    WebConSignServices signServices = new WebConSignServices();
                    signServices.NewToken();
                }

                // Szczegóły błędu
                if (response.Content.Contains("error"))
                {
                    Trace.WriteLine($"Znaleziono szczegóły błędu w odpowiedzi: {response.ErrorMessage}", "Api WebCon");
                }
                

                return false;
            }

            return true;
        }



    }
}
