/*
 * Checks what EnovaConfigInfoProvider reads for the add-on: the IPowerId paired with a session's
 * database, the WebCon connection string built from the General settings, and the company NIP
 * taken from the session in normalised form. Each test creates its own ErpDatabase, which rewrites
 * appsettings.json until it is disposed.
 */
using dorbenor.webcon.core.Provider;
using Microsoft.Data.SqlClient;
using Soneta.Business.App;
using Xunit;

namespace dorbenor.webcon.tests;

public class ConfigInfoProviderTests
{
    private readonly EnovaConfigInfoProvider provider = new();

    [Fact]
    public void IPowerIdComesFromTheSessionsDatabaseAndIsNullForAnUnlistedOne()
    {
        using var erp = new ErpDatabase();
        // ErpDatabase writes its database name into the first Databases entry, so the IPowerId
        // expected here belongs to that entry.
        using (var session = erp.OpenSession(true))
        {
            Assert.Equal("0000987654", provider.GetIPowerId(session));
        }

        // "Unlisted" is opened directly, so no Databases entry names it and the provider has to
        // return null.
        using var other = BusApplication.Instance["Unlisted", true].Login(false, "", "").CreateSession(true, false);
        Assert.Null(provider.GetIPowerId(other));
    }

    [Fact]
    public void ConnectionStringIsBuiltFromGeneralSettings()
    {
        using var erp = new ErpDatabase(settings: s => s["General"]["WebConServer"] = "localhost,1499");

        // Parsing the result back with SqlConnectionStringBuilder compares each key on its own, so
        // the order and spelling of keywords in the string do not matter.
        var builder = new SqlConnectionStringBuilder(provider.GetWebConConnectionString());

        Assert.Equal("localhost,1499", builder.DataSource);
        Assert.Equal("BPS_Content", builder.InitialCatalog);
        Assert.Equal("webcon", builder.UserID);
        Assert.Equal("WebCon#2026", builder.Password);
        Assert.False(builder.IntegratedSecurity);
        Assert.True(builder.TrustServerCertificate);
    }

    [Fact]
    public void NipLosesSpacesAndDashes()
    {
        // Worked example: "PL 123-456 78-90" loses its spaces and dashes and becomes
        // "PL1234567890", so letters are kept.
        using var erp = new ErpDatabase(nip: "PL 123-456 78-90");
        using var session = erp.OpenSession(true);

        Assert.Equal("PL1234567890", provider.GetDatabaseNIP(session));
    }
}
