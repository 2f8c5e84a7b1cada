/*
 * Pushes the enova employees to the WebCon Employee table, then removes this client's WebCon
 * employees whose codes enova no longer has. The base class builds one upsert per employee, and
 * all of them go out in a single command. One DELETE then keeps only the current codes. Field
 * values come from each employee's record as of today.
 */
using Microsoft.Data.SqlClient;
using dorbenor.webcon.core.Provider;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using System;
using System.Linq;
using System.Text;
using NLog;
using dorbenor.webcon.core;

namespace dorbenor.webcon.core.Sync;

public class EmployeeSyncItem : SyncItem, IPushSyncItem
{
    private static readonly Logger log = LogManager.GetCurrentClassLogger();
    private readonly IConfigInfoProvider config;

    public EmployeeSyncItem()
    {
        this.config = DependencyContainer.Instance.GetInstance<IConfigInfoProvider>();
    }

    public void Push(Session session)
    {
        using (var connection = new SqlConnection(this.config.GetWebConConnectionString()))
        {
            connection.Open();

            using var command = connection.CreateCommand();

            var pracownicy = KadryModule.GetInstance(session).Pracownicy;
            // Loads all employee rows first, so the builder below is sized at about 800 characters
            // per loaded row.
            pracownicy.PrimaryKey.ForceAllRows();

            StringBuilder textSb = new StringBuilder(pracownicy.Rows.Loaded.Count * 800);
            
            foreach (Pracownik pracownik in pracownicy)
            {
                // The update set leaves out Creation_date, so an existing row keeps its first
                // creation time; only the insert set adds it.
                textSb.Append(BuildInsertOrUpdateSqlQuery("Employee", "Employee_ID", pracownik.Kod,
                    this.GetFields(pracownik, false), this.GetFields(pracownik, true)));
                textSb.AppendLine();
            }

            // All upserts are sent as one batch in a single command.
            // An empty batch is not sent: a command with no text throws.
            command.CommandText = textSb.ToString();
            var affectedRows = textSb.Length > 0 ? command.ExecuteNonQuery() : 0;
            
            log.Trace("Affected rows: " + affectedRows);
            log.Trace("Removing emplyess not found in enova database...");
            
            var iPowerId = this.config.GetIPowerId(session);
            command.CommandText = GetDeleteQuery(
                pracownicy.Cast<Pracownik>().Select(s => s.Kod).ToArray(), 
                iPowerId);
            // Only the empty-list DELETE uses @clientId; the other form embeds the escaped id as a
            // literal.
            command.Parameters.AddWithValue("@clientId", iPowerId ?? string.Empty);

            affectedRows = command.ExecuteNonQuery();
            
            log.Trace("Affected rows: " + affectedRows);
        }
    }

    /// <summary>
    /// Builds a DELETE that removes this client's employees whose codes are not in the list, e.g.
    /// ["A1","B2"] gives NOT IN ('A1', 'B2'); an empty list removes all of this client's employees.
    /// </summary>
    private string GetDeleteQuery(string[] activeEmployeeCodes, string iPowerId)
    {
        // NOT IN () is not valid SQL.
        if (activeEmployeeCodes.Length == 0)
        {
            return "DELETE FROM [Employee] WHERE [Client_ID_IPowerID] = @clientId";
        }

        StringBuilder sb = new StringBuilder();
        sb.AppendLine("DELETE FROM [Employee] WHERE [Employee_ID] NOT IN (");
        for (int i = 0; i < activeEmployeeCodes.Length; i++)
        {
            // Codes are quoted with their quotes doubled, e.g. A'1 becomes 'A''1'.
            sb.Append($"'{Escape(activeEmployeeCodes[i])}'");
            if (i + 1 != activeEmployeeCodes.Length)
            {
                sb.Append(", ");
            }
        }

        sb.Append($") and [Client_ID_IPowerID] = '{Escape(iPowerId)}'");

        return sb.ToString();
    }

    private SqlValue[] GetFields(Pracownik pracownik, bool isInsert)
    {
        var fields = new System.Collections.Generic.List<SqlValue>()
        {
            new SqlValue("Employee_ID", pracownik.Kod),
            new SqlValue("Client_ID_IPowerID", this.config.GetIPowerId(pracownik.Session)),
            new SqlValue("Name", pracownik.Imie),
            new SqlValue("Surname", pracownik.Nazwisko),
            new SqlValue("Adress", pracownik.Adres.Pełny),
            new SqlValue("PESEL", pracownik.PESEL),
            new SqlValue("Document_type", ((KadryModule.DokumentOsobyRow) pracownik[Date.Today].Dokument).Rodzaj.ToString()),
            new SqlValue("Document_number", ((KadryModule.DokumentOsobyRow) pracownik[Date.Today].Dokument).SeriaNumer),
            new SqlValue("Nationality", ((KadryModule.ObywatelstwoRow) pracownik[Date.Today].Obywatelstwo).Nazwa),
        };

        if (isInsert)
        {
            // The timestamp is local time passed as a string, so the builder quotes it like any
            // other text.
            fields.Add(
                new SqlValue("Creation_date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")));
        }

        return fields.ToArray();
    }
}
