/*
 * Adds attachment bytes and file name to the base response.
 */
namespace dorbenor.webcon.core.Services
{
    public class WebConResponse : BaseResponse
    {
        //Attachment
        public byte[] Attachment { get; set; }

        public string Filename { get; set; }
    }
}
