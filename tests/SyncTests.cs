/*
 * Runs the worker action the add-on registers, as the ERP menu does, and checks the whole sync.
 * Rows of HR_Document_New become WebConFile records linked to employees and subcategories, the
 * client and employees are pushed, and rows read for this client are cleared from WebCon unless
 * UsuwajWczytaneZapisy is off. Documents of employees the ERP lacks, and databases it lacks, are
 * skipped without stopping the run. RunRegisteredAction and Files are reused by DownloadTests.
 */
using System.Reflection;
using System.Text.Json.Nodes;
using dorbenor.webcon.core.Model;
using Soneta.Business;
using Xunit;

namespace dorbenor.webcon.tests;

public class SyncTests
{
    /// <summary>Runs the action of the worker that the add-on registers, as the ERP menu does.</summary>
    internal static void RunRegisteredAction()
    {
        // Single fails the test if the assembly declares no WorkerAttribute or more than one.
        var worker = typeof(WebConFile).Assembly.GetCustomAttributes<WorkerAttribute>().Single();
        Assert.Equal(typeof(WebConFiles), worker.ContextType);
        // GetMethods returns only public methods, so exactly one public method must carry
        // ActionAttribute; it is invoked with no arguments on a new worker.
        var action = worker.WorkerType.GetMethods().Single(m => m.GetCustomAttribute<ActionAttribute>() != null);
        action.Invoke(Activator.CreateInstance(worker.WorkerType), null);
    }

    internal static List<WebConFile> Files(Session session) =>
        WebConFilesModule.GetInstance(session).WebConFiles.Cast<WebConFile>().OrderBy(f => f.ExternalId).ToList();

    [Fact]
    public void ActionImportsDocumentsPushesClientAndEmployeesAndClearsWebCon()
    {
        using var webcon = new WebConStandIn();
        using var erp = new ErpDatabase();
        erp.AddEmployees(("00001", "Nowak"), ("00002", "Kowalski"));

        RunRegisteredAction();

        using var session = erp.OpenSession();
        var files = Files(session);
        // This client has four rows in HR_Document_New, yet 404 is not imported; the next test
        // shows it coming back once HR_Document_Deleted has been cleared.
        Assert.Equal(new[] { 401, 402, 403 }, files.Select(f => f.ExternalId));
        var first = files[0];
        Assert.True(first.ID > 0);
        Assert.Equal("HR/2026/401", first.DocumentSignature);
        Assert.Equal("00001", first.Employee.Kod);
        Assert.Equal("A", first.Category);
        Assert.Equal((1, "Kwestionariusz", "Questionnaire"), (first.Subcategory.SubcategoryId, first.Subcategory.NamePolish, first.Subcategory.NameEnglish));
        Assert.Equal(new DateTime(2026, 3, 2, 10, 15, 0), first.ScanningDate);
        Assert.Equal(new DateTime(2026, 3, 2, 10, 20, 0, 123), first.CreationDate);
        Assert.Equal("2026-03-02", first.DocumentDate.ToString());
        Assert.Equal(("421", 1), (first.ExternalAttachmentId, first.FilesNumber));
        Assert.Equal("00002", files[2].Employee.Kod);

        Assert.Single(webcon.Query($"SELECT * FROM [Client] WHERE [Name] = '{erp.Name}'"));
        Assert.Equal(2, webcon.Query("SELECT * FROM [Employee] WHERE [Client_ID_IPowerID] = '0000987654'").Count);
        // By default both tables are emptied for this client once their rows have been read.
        Assert.Empty(webcon.Query("SELECT * FROM [HR_Document_New] WHERE [Client_ID_IPowerID] = '0000987654'"));
        Assert.Empty(webcon.Query("SELECT * FROM [HR_Document_Deleted] WHERE [Client_ID_IPowerID] = '0000987654'"));
        // The other client's row is left alone, so clearing is limited to the IPowerId being
        // processed.
        Assert.Single(webcon.Query("SELECT * FROM [HR_Document_New] WHERE [Client_ID_IPowerID] = '1111111111'"));
    }

    [Fact]
    public void WithUsuwajWczytaneZapisyOffRowsStayAndASecondRunUpdatesTheFile()
    {
        using var webcon = new WebConStandIn();
        using var erp = new ErpDatabase(settings: s => s["General"]["UsuwajWczytaneZapisy"] = false);
        erp.AddEmployees(("00001", "Nowak"), ("00002", "Kowalski"));

        RunRegisteredAction();
        // With the option off, all four rows stay in HR_Document_New, while HR_Document_Deleted is
        // still emptied.
        Assert.Equal(4, webcon.Query("SELECT * FROM [HR_Document_New] WHERE [Client_ID_IPowerID] = '0000987654'").Count);
        Assert.Empty(webcon.Query("SELECT * FROM [HR_Document_Deleted] WHERE [Client_ID_IPowerID] = '0000987654'"));

        // Changing the signature of 401 and running again shows that a repeat import updates the
        // existing file instead of adding a second one.
        webcon.Query("UPDATE [HR_Document_New] SET [Document_Signature] = 'HR/2026/401/a' WHERE [WFD_ID] = '401'");
        RunRegisteredAction();

        // 404 comes back too: HR_Document_Deleted was cleared by the first run, HR_Document_New was not.
        using var session = erp.OpenSession();
        var files = Files(session);
        Assert.Equal(new[] { 401, 402, 403, 404 }, files.Select(f => f.ExternalId));
        Assert.Equal("HR/2026/401/a", files[0].DocumentSignature);
    }

    [Fact]
    public void DocumentOfAnEmployeeTheErpLacksIsSkippedAndStaysInWebCon()
    {
        using var webcon = new WebConStandIn();
        using var erp = new ErpDatabase();
        erp.AddEmployees(("00001", "Nowak"));

        RunRegisteredAction();

        using var session = erp.OpenSession();
        // Only employee 00001 exists, so documents 403 and 404 are skipped and stay in WebCon for
        // a later run.
        Assert.Equal(new[] { 401, 402 }, Files(session).Select(f => f.ExternalId));
        Assert.Equal(new[] { "403", "404" },
            webcon.Query("SELECT [WFD_ID] FROM [HR_Document_New] WHERE [Client_ID_IPowerID] = '0000987654' ORDER BY [WFD_ID]").Select(r => r[0]));
    }

    [Fact]
    public void DatabaseTheErpLacksIsSkippedAndTheNextOneRuns()
    {
        using var webcon = new WebConStandIn();
        using var erp = new ErpDatabase(settings: s =>
        {
            var databases = s["Databases"].AsArray();
            // The constructor has already named the test database in entry 0, so inserting here
            // moves it to index 1 behind "Brak", a database the ERP does not have.
            databases.Insert(0, new JsonObject { ["Database"] = "Brak", ["Operator"] = "", ["Password"] = "", ["IPowerId"] = "1111111111" });
        });
        erp.AddEmployees(("00001", "Nowak"), ("00002", "Kowalski"));

        RunRegisteredAction();

        using var session = erp.OpenSession();
        // Three files show that the test database, now second in the list, was still processed
        // after the first entry was skipped.
        Assert.Equal(3, Files(session).Count);
        // The row of 1111111111, the IPowerId of the skipped entry, stays in WebCon.
        Assert.Single(webcon.Query("SELECT * FROM [HR_Document_New] WHERE [Client_ID_IPowerID] = '1111111111'"));
    }
}
