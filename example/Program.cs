// Plays the ERP's part for the add-on, against the WebCon stand-in (stubs/WebCon) started beforehand:
// makes the ERP database named in appsettings.json with a few employees and the company NIP, runs the
// add-on's registered synchronisation action as the ERP menu would, lists the imported files, then downloads
// the first file's attachment, saves it in the current folder and names its preview form.
using System.Reflection;
using dorbenor.webcon.core.Configuration;
using dorbenor.webcon.core.Model;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Business.UI;
using Soneta.Core;
using Soneta.Kadry;
using Soneta.Types;

var name = WebConConfiguration.Default.Databases[0].Database;
var database = BusApplication.Instance[name, true];
var login = database.Login(false, "Administrator", "");

using (var session = login.CreateSession(false, false))
{
    CoreModule.GetInstance(session).Config.Firma.Pieczątka.NIP = "525-000-12-34";
    foreach (var (kod, imie, nazwisko) in new[] { ("00001", "Anna", "Nowak"), ("00002", "Piotr", "Kowalski"), ("00003", "Sean", "O'Neil") })
    {
        var p = session.AddRow(new Pracownik());
        p.Kod = kod;
        p.Imie = imie;
        p.Nazwisko = nazwisko;
        p.PESEL = "900101" + kod;
        p.Adres.Pełny = "ul. Polna " + int.Parse(kod) + ", 00-001 Warszawa";
        p[Date.Today].Dokument.Rodzaj = "DowodOsobisty";
        p[Date.Today].Dokument.SeriaNumer = "ABC" + kod;
        p[Date.Today].Obywatelstwo.Nazwa = "polskie";
    }
    session.Save();
    Console.WriteLine($"ERP database '{name}': {KadryModule.GetInstance(session).Pracownicy.Cast<Pracownik>().Count()} employees, NIP {CoreModule.GetInstance(session).Config.Firma.Pieczątka.NIP}");
}

// The ERP menu: actions of the workers that the add-on's assembly registers.
foreach (var worker in typeof(WebConFile).Assembly.GetCustomAttributes<WorkerAttribute>())
{
    foreach (var method in worker.WorkerType.GetMethods().Where(m => m.GetCustomAttribute<ActionAttribute>() != null))
    {
        Console.WriteLine($"Running '{method.GetCustomAttribute<ActionAttribute>().Caption}' ({worker.WorkerType.Name} on {worker.ContextType.Name})");
        method.Invoke(Activator.CreateInstance(worker.WorkerType), null);
        Console.WriteLine();
    }
}

using (var session = login.CreateSession(false, false))
{
    var files = WebConFilesModule.GetInstance(session).WebConFiles.Cast<WebConFile>().ToList();
    Console.WriteLine($"Imported files: {files.Count}");
    foreach (var f in files)
        Console.WriteLine($"  {f.ExternalId} {f.DocumentSignature} {f.Katalog} / {f.Subcategory.NamePolish} employee {f.Employee.Kod} date {f.DocumentDate}");

    // The file's page: download, then save and preview.
    var file = files[0];
    Console.WriteLine($"Downloading the file of document {file.ExternalId}");
    file.PobierzPlik();
    using (var output = File.Create(file.Filename))
        file.ZapiszPlik().CopyTo(output);
    Console.WriteLine($"{file.ServiceStatus}: saved '{file.Filename}' ({new FileInfo(file.Filename).Length} bytes) in {Environment.CurrentDirectory}");
    Console.WriteLine($"Preview form: {((IncludeContainer)file.GetPreview()).Source}");
}
