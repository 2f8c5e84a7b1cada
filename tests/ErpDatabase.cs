/*
 * Creates a new ERP database for each test and points the add-on's appsettings.json at it,
 * restoring the file on Dispose. The constructor parses the saved text, writes the new database
 * name into the first Databases entry, lets the test change the WebConConfiguration section,
 * writes the result back and then sets the company NIP. Parallel test runs are disabled for the
 * assembly because every test shares this one settings file and the global BusApplication.
 */
using System.Text.Json.Nodes;
using dorbenor.webcon.core;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Core;
using Soneta.Kadry;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace dorbenor.webcon.tests;

/// <summary>
/// A fresh database of the stand-in ERP, with the add-on's appsettings.json pointed at it for the
/// test's life (the add-on reads the settings next to its assembly at each use).
/// </summary>
public sealed class ErpDatabase : IDisposable
{
    private static readonly string SettingsPath = Path.Combine(EnovaUtils.AssemblyDirectory, "appsettings.json");
    /// <summary>
    /// Read once at construction, and Dispose writes back exactly this text, so nested instances
    /// must be disposed in reverse order to end with the first file.
    /// </summary>
    private readonly string original = File.ReadAllText(SettingsPath);

    public ErpDatabase(string nip = "123-456 78 90", Action<JsonNode> settings = null)
    {
        // The "N" format gives 32 hex digits without dashes, so each test gets a new, unused
        // database name.
        Name = "Test" + Guid.NewGuid().ToString("N");
        Database = BusApplication.Instance[Name, true];
        var json = JsonNode.Parse(original);
        json["WebConConfiguration"]["Databases"][0]["Database"] = Name;
        // The callback receives the WebConConfiguration node, so tests address keys such as
        // s["General"] relative to it.
        settings?.Invoke(json["WebConConfiguration"]);
        File.WriteAllText(SettingsPath, json.ToJsonString());
        using var session = Database.Login(false, "Administrator", "").CreateSession(false, false);
        CoreModule.GetInstance(session).Config.Firma.Pieczątka.NIP = nip;
    }

    public string Name { get; }
    public Database Database { get; }

    public Session OpenSession(bool readOnly = false) => Database.Login(false, "Administrator", "").CreateSession(readOnly, false);

    /// <summary>Enters and saves employees with the given codes and surnames.</summary>
    public void AddEmployees(params (string Kod, string Nazwisko)[] employees)
    {
        using var session = OpenSession();
        foreach (var (kod, nazwisko) in employees)
        {
            // Every employee gets the same first name, PESEL, address and document; only the code
            // and surname differ, and PushSyncTests compare against these values.
            var p = session.AddRow(new Pracownik());
            p.Kod = kod;
            p.Imie = "Jan";
            p.Nazwisko = nazwisko;
            p.PESEL = "90010112345";
            p.Adres.Pełny = "ul. Polna 1, 00-001 Warszawa";
            p[Soneta.Types.Date.Today].Dokument.Rodzaj = "DowodOsobisty";
            p[Soneta.Types.Date.Today].Dokument.SeriaNumer = "ABC123456";
            p[Soneta.Types.Date.Today].Obywatelstwo.Nazwa = "polskie";
        }
        // A single Save after the loop stores all employees at once.
        session.Save();
    }

    public void Dispose() => File.WriteAllText(SettingsPath, original);
}
