/*
 * Fetches the WebCon attachment for the WebConFile in context and stores it on that file. It first
 * gets a token from the sign service. It then requests the attachment by WFD_ID, attachment id,
 * employee code and client id. The HTTP status is written to ServiceStatus whether the call
 * succeeds or fails.
 */
using dorbenor.webcon.core.Model;
using dorbenor.webcon.core.Provider;
using dorbenor.webcon.core.Services;
using SimpleInjector;
using Soneta.Business;
using System.Linq;

namespace dorbenor.webcon.core.Worker
{
    public class WebConServiseDataWorker
    {
        [Context] public WebConFile File { get; set; }

        public void Action()
        {
            // Registers the config provider only when absent, since SimpleInjector rejects a
            // second registration of the same service.
            if (!DependencyContainer.Instance.GetCurrentRegistrations().ToArray().Any(x =>
                    x.ServiceType == typeof(IConfigInfoProvider)))
            {
                DependencyContainer.Instance.Register<IConfigInfoProvider, EnovaConfigInfoProvider>();
            }

            var configInfoProvider = DependencyContainer.Instance.GetInstance<IConfigInfoProvider>();
            var signService = new WebConSignServices();
            var response = signService.NewToken();
            File.ServiceStatus = response.IsSuccessStatusCode
                ? $"Status:{response.StatusCode}"
                : $"Status:{response.StatusCode} Error:{response.ErrorMessage}";

            if (!response.IsSuccessStatusCode)
            {
                File.Session.InvokeChanged();
                return;
            }

            var service = new WebConServices(response.Token);

            WebConRequest webConRequest = new WebConRequest
            {
                Wfd_id = File.ExternalId,
                Att_id = File.ExternalAttachmentId,
                Employee_id = File.Employee.Kod,
                Client_id_IpowerID = configInfoProvider.GetIPowerId(File.Session),
            };

            // When the test flag is set, a fixed test request is sent instead of this file's data.
            var attachment = configInfoProvider.GetWebConApiTest()
                ? service.GetAttachment(WebConRequest.CreateTestRequest())
                : service.GetAttachment(webConRequest);

            if (attachment.IsSuccessStatusCode)
            {
                File.ServiceStatus = $"Status:{attachment.StatusCode}";
                File.Filename = attachment.Filename;
                File.AttachmentData = new NamedStream(attachment.Filename, attachment.Attachment);
            }
            else
            {
                // On failure only the status changes; any earlier filename and data stay on the
                // file.
                File.ServiceStatus = $"Status:{attachment.StatusCode}";
            }

            File.Session.InvokeChanged();
        }
    }
}
