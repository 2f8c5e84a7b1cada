/*
 * Exercises WebConFile's download of an attachment from WebCon. The sync action first imports the
 * seed documents, then PobierzPlik fetches the content, which the file keeps for saving and
 * preview. Imported starts a WebConStandIn with the test's SQL applied after the seed and an
 * ErpDatabase with the two employees the seed documents use, then runs the registered action. The
 * failure case checks that an API error leaves AttachmentData null, and the last test checks which
 * preview form is chosen.
 */
using dorbenor.webcon.core.Model;
using Soneta.Business.App;
using Soneta.Business.UI;
using Xunit;

namespace dorbenor.webcon.tests;

public class DownloadTests
{
    /// <summary>
    /// Expected content, compared byte for byte with AttachmentData after a download.
    /// </summary>
    private static readonly byte[] Pdf = { 0x25, 0x50, 0x44, 0x46, 0x2D, 0x31, 0x2E, 0x34, 0x0A, 0x25, 0xE2, 0xE3 };
    /// <summary>
    /// The same twelve bytes as Pdf, written as a SQL binary literal so the extra SQL can store
    /// them in Attachments.Content.
    /// </summary>
    private const string PdfHex = "X'255044462D312E340A25E2E3'";

    /// <summary>The stand-ins with the seed's documents imported by the sync action.</summary>
    private static (WebConStandIn WebCon, ErpDatabase Erp) Imported(string extraSql = "", Action<System.Text.Json.Nodes.JsonNode> settings = null)
    {
        // WebCon has to be running before the action runs, because the action reads its documents
        // from it; the caller disposes both returned objects.
        var webcon = new WebConStandIn(extraSql);
        var erp = new ErpDatabase(settings: settings);
        erp.AddEmployees(("00001", "Nowak"), ("00002", "Kowalski"));
        SyncTests.RunRegisteredAction();
        return (webcon, erp);
    }

    [Fact]
    public void DownloadKeepsTheAttachmentForSavingAndPreview()
    {
        var (webcon, erp) = Imported($"UPDATE [Attachments] SET [Content] = {PdfHex}, [File_name] = 'kwestionariusz.pdf' WHERE [WFD_ID] = '401';");
        using (webcon)
        using (erp)
        using (var session = erp.OpenSession())
        {
            var file = SyncTests.Files(session)[0];
            // Before a download only the download button is visible; after it, preview is shown
            // and download is hidden.
            Assert.True(file.IsVisibilityPobierz);

            file.PobierzPlik();

            Assert.Equal("kwestionariusz.pdf", file.Filename);
            Assert.Equal("Status:OK", file.ServiceStatus);
            Assert.Equal(Pdf, file.AttachmentData.ToArray());
            Assert.True(file.IsVisibilityPodglad);
            Assert.False(file.IsVisibilityPobierz);
            // Saving hands back the very stream the download kept, not a new one.
            Assert.Same(file.AttachmentData, file.ZapiszPlik());
        }
    }

    [Fact]
    public void MissingAttachmentOrWrongApiPasswordRaisesTheApiErrorAndKeepsNoData()
    {
        var (webcon, erp) = Imported("DELETE FROM [Attachments] WHERE [WFD_ID] = '402';");
        using (webcon)
        using (erp)
        using (var session = erp.OpenSession())
        {
            var files = SyncTests.Files(session);
            // With the attachment row of document 402 deleted, the API call fails; the message
            // prefix is checked and no partial data is kept.
            var missing = Assert.Throws<Exception>(() => files[1].PobierzPlik());
            Assert.StartsWith("Błąd wywołania Api WebCon", missing.Message);
            Assert.Null(files[1].AttachmentData);

            // While the first ErpDatabase is still active, this second one rewrites
            // appsettings.json with a wrong API password. The add-on reads its settings on each
            // use, so the next download fails. Its Dispose writes back the file as the first
            // instance left it.
            using var wrongPassword = new ErpDatabase(settings: s => s["WebconApi"]["Password"] = "zle-haslo");
            Assert.Throws<Exception>(() => files[0].PobierzPlik());
            Assert.Null(files[0].AttachmentData);
        }
    }

    [Fact]
    public void WithTestowyPlikTheFixedTestRequestsAttachmentComesBack()
    {
        // With TestowyPlik on, the download asks for the fixed test attachment instead of the
        // file's own one. This row carries the ids that request uses, so files[1] receives
        // testowy.pdf.
        var (webcon, erp) = Imported(
            $"INSERT INTO [Attachments] VALUES ('401', '421', '00000003197', '1150922813', 'testowy.pdf', {PdfHex});",
            s => s["WebconApi"]["TestowyPlik"] = true);
        using (webcon)
        using (erp)
        using (var session = erp.OpenSession())
        {
            var file = SyncTests.Files(session)[1];

            file.PobierzPlik();

            Assert.Equal("testowy.pdf", file.Filename);
            Assert.Equal(Pdf, file.AttachmentData.ToArray());
        }
    }

    [Fact]
    public void PreviewNamesTheWebFormOnlyIn365AndBothFormsShipInTheAssembly()
    {
        var resources = typeof(WebConFile).Assembly.GetManifestResourceNames();
        try
        {
            // Is365 is global state, so the finally block resets it and later tests run in desktop
            // mode.
            BusApplication.Instance.Is365 = true;
            var web = ((IncludeContainer)new WebConFile().GetPreview()).Source;
            BusApplication.Instance.Is365 = false;
            var desktop = ((IncludeContainer)new WebConFile().GetPreview()).Source;

            Assert.Equal(("WebConPdfWebView.form.xml", "WebConPdfView.form.xml"), (web, desktop));
            // Both forms must be embedded resources of the add-on assembly, or the preview could
            // not load them.
            Assert.Contains(web, resources);
            Assert.Contains(desktop, resources);
        }
        finally
        {
            BusApplication.Instance.Is365 = false;
        }
    }
}
