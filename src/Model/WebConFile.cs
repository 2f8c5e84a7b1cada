/*
 * Extends the module's file row with state that is not stored: one attachment as a NamedStream,
 * its file name and a service status. Downloading is handed to a worker that receives this row.
 * The preview and download visibility flags switch once AttachmentData is set.
 */
using dorbenor.webcon.core.Worker;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Business.UI;
using Soneta.Core;
using Soneta.KadryPlace;

namespace dorbenor.webcon.core.Model
{    
     public class WebConFile : WebConFilesModule.WebConFileRow
    {
        public string Katalog{ get => "Część " + Category; }
        public string ServiceStatus { get; set; }

        public NamedStream AttachmentData { get; set; }

        /// <summary>
        /// Exactly one of these two flags is true at any time, since both test the same property.
        /// </summary>
        public bool IsVisibilityPodglad => this.AttachmentData != null;
        public bool IsVisibilityPobierz => this.AttachmentData == null;
        public string Filename { get; set; }

        public UIElement GetPreview()
        {
            // Picks the web-view form when the application runs as 365, otherwise the desktop PDF
            // view form.
            return CreateIncludeElement(BusApplication.Instance.Is365 ? "WebConPdfWebView.form.xml" : "WebConPdfView.form.xml");
        }


        private static UIElement CreateIncludeElement(String source)
        {
            return new IncludeContainer() { Source = source };
        }


        // Powoduje wczytanie załącznika z webCon na podglad
        public NamedStream ZapiszPlik()
        {
            return this.AttachmentData;
        }

        // Powoduje wczytanie załącznika z webCon i wysłanie na podglad = zapisanie na dysk
        public void PobierzPlik()
        {

            var worker = new WebConServiseDataWorker()
            {
                File = this
            };

            worker.Action();
        }

    }

}
