/*
 * Carries the four query values of an attachment request. CreateTestRequest returns a fixed sample
 * with preset identifiers.
 */
using dorbenor.webcon.core.Provider;
using RestSharp;

namespace dorbenor.webcon.core.Services
{
    // /api/attachments?wfd_id=401&att_id=421&employee_id=00000003197&client_id_IpowerID=0000987654
    public class WebConRequest
    {
        /// <summary>
        /// WorkflowDefinitionId
        /// </summary>
        public int Wfd_id { get; set; }

        /// <summary>
        /// AttachmentId
        /// </summary>
        public string Att_id { get; set; }

        /// <summary>
        /// FC_Id
        /// </summary>
        public string Employee_id { get; set; }
        public string Client_id_IpowerID { get; set; }


        /// <summary>
        /// Each call builds a new instance, so callers may change it without affecting later calls.
        /// </summary>
        public static WebConRequest CreateTestRequest() =>
           new()
           {
               Wfd_id = 401,
               Att_id = "421",
               Employee_id = "00000003197",
               Client_id_IpowerID = "1150922813"
           };
    }
}
