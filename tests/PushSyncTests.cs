/*
 * Checks that ClientSyncItem and EmployeeSyncItem push the ERP's company and employees into
 * WebCon's Client and Employee tables. A second push updates the existing rows instead of adding
 * new ones and keeps their creation date. Missing values arrive as NULL. An employee deleted in
 * the ERP is removed, while rows of another client stay.
 */
using dorbenor.webcon.core.Sync;
using Soneta.Kadry;
using Xunit;

namespace dorbenor.webcon.tests;

public class PushSyncTests
{
    /// <summary>
    /// Reads the pushed columns for the client whose IPowerId the settings give the test database;
    /// ORDER BY keeps the row order fixed for the comparisons.
    /// </summary>
    private const string EmployeesSql =
        "SELECT [Employee_ID], [Name], [Surname], [Adress], [PESEL], [Document_type], [Document_number], [Nationality] " +
        "FROM [Employee] WHERE [Client_ID_IPowerID] = '0000987654' ORDER BY [Employee_ID]";

    private static void Push(ErpDatabase erp)
    {
        // The session is read-only, since pushing only reads from the ERP.
        using var session = erp.OpenSession(true);
        new ClientSyncItem().Push(session);
        new EmployeeSyncItem().Push(session);
    }

    [Fact]
    public void ClientAndEmployeesLandAndASecondPushUpdatesThem()
    {
        using var webcon = new WebConStandIn();
        using var erp = new ErpDatabase();
        // The apostrophe in "O'Neil" checks that a surname containing a quote arrives unchanged.
        erp.AddEmployees(("00001", "Nowak"), ("00002", "O'Neil"));

        Push(erp);

        // The client's Name is the ERP database name, and its NIP is the default "123-456 78 90"
        // with spaces and dashes removed.
        Assert.Equal(new[] { "0000987654", erp.Name, "1234567890" },
            webcon.Query("SELECT [Client_id_IpowerID], [Name], [NIP] FROM [Client] WHERE [Client_id_IpowerID] = '0000987654'").Single());
        Assert.Equal(new[]
        {
            new[] { "00001", "Jan", "Nowak", "ul. Polna 1, 00-001 Warszawa", "90010112345", "DowodOsobisty", "ABC123456", "polskie" },
            new[] { "00002", "Jan", "O'Neil", "ul. Polna 1, 00-001 Warszawa", "90010112345", "DowodOsobisty", "ABC123456", "polskie" },
        }, webcon.Query(EmployeesSql));
        // Kept so that it can be compared after the second push.
        var created = webcon.Query("SELECT [Creation_date] FROM [Employee] WHERE [Employee_ID] = '00001'").Single()[0];
        Assert.NotNull(created);

        using (var session = erp.OpenSession())
        {
            KadryModule.GetInstance(session).Pracownicy.WgKodu["00001"].Nazwisko = "Nowak-Kowalska";
            session.Save();
        }
        Push(erp);

        // Still one client row, so the second push updated the client instead of inserting
        // another.
        Assert.Single(webcon.Query("SELECT * FROM [Client] WHERE [Client_id_IpowerID] = '0000987654'"));
        Assert.Equal(new[] { "Nowak-Kowalska", "O'Neil" }, webcon.Query(EmployeesSql).Select(r => r[2]));
        // An unchanged Creation_date shows the employee row was updated in place, not deleted and
        // inserted again.
        Assert.Equal(created, webcon.Query("SELECT [Creation_date] FROM [Employee] WHERE [Employee_ID] = '00001'").Single()[0]);
    }

    [Fact]
    public void EmployeeWithoutNameOrPeselIsPushedWithNulls()
    {
        using var webcon = new WebConStandIn();
        using var erp = new ErpDatabase();
        erp.AddEmployees(("00001", "Nowak"));
        using (var session = erp.OpenSession())
        {
            var pracownik = KadryModule.GetInstance(session).Pracownicy.WgKodu["00001"];
            pracownik.Imie = null;
            pracownik.PESEL = null;
            session.Save();
        }

        Push(erp);

        var row = webcon.Query(EmployeesSql).Single();
        // Columns 0, 1, 2 and 4 are the code, first name, surname and PESEL; the cleared first
        // name and PESEL come back as null, which is how Query returns NULL.
        Assert.Equal(new[] { "00001", null, "Nowak", null }, new[] { row[0], row[1], row[2], row[4] });
    }

    [Fact]
    public void EmployeeThatTheErpNoLongerHasIsRemovedWhileAnotherClientsStay()
    {
        using var webcon = new WebConStandIn();
        using var erp = new ErpDatabase();
        erp.AddEmployees(("00001", "Nowak"), ("00002", "Kowalski"));
        Push(erp);

        using (var session = erp.OpenSession())
        {
            KadryModule.GetInstance(session).Pracownicy.WgKodu["00002"].Delete();
            session.Save();
        }
        Push(erp);

        Assert.Equal(new[] { "00001" }, webcon.Query(EmployeesSql).Select(r => r[0]));
        // Employee 00009 of client 1111111111 comes from the seed data; it surviving shows that
        // removal is limited to this client.
        Assert.Equal(new[] { "00009" },
            webcon.Query("SELECT [Employee_ID] FROM [Employee] WHERE [Client_ID_IPowerID] = '1111111111'").Select(r => r[0]));
    }
}
