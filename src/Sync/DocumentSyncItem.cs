/*
 * Imports HR documents from the WebCon database into enova and then clears the WebCon queue
 * tables. Pull first upserts each HR_Document_New row into a WebConFile found by its WFD_ID. It
 * then deletes the enova files listed in HR_Document_Deleted and keeps the ids it handled. The
 * WebCon rows are deleted only when the enova session raises Saved, so if the save does not happen
 * they stay queued for the next run. The fields session, toRemoveDeleted and toRemoveNew carry
 * this state from Pull to the handler.
 */
using Microsoft.Data.SqlClient;
using dorbenor.webcon.core.Configuration;
using dorbenor.webcon.core.Model;
using dorbenor.webcon.core.Provider;
using Soneta.Business;
using Soneta.Kadry;
using System;
using System.Collections.Generic;
using System.Linq;
using Date = Soneta.Types.Date;
using NLog;
using dorbenor.webcon.core;

namespace dorbenor.webcon.core.Sync;

public class DocumentSyncItem : IPullSyncItem
{
    private static readonly Logger log = LogManager.GetCurrentClassLogger();
    private readonly IConfigInfoProvider config;
    private const string PrimaryKeyName = "WFD_ID";

    private Session session;
    /// <summary>
    /// Ids to delete from HR_Document_Deleted and HR_Document_New once the current session is
    /// saved.
    /// </summary>
    private int[] toRemoveDeleted;
    private int[] toRemoveNew;

    public DocumentSyncItem()
    {
        this.config = DependencyContainer.Instance.GetInstance<IConfigInfoProvider>();
    }

    public void Pull(Session sess)
    {
        // The session of an earlier Pull must not clear the rows that this one imports.
        if (this.session != null)
        {
            this.session.Saved -= this.SessionOnSaved;
        }

        this.session = sess;
        // Reset so that a Save of this session cannot reuse ids gathered for an earlier database.
        this.toRemoveDeleted = Array.Empty<int>();
        this.toRemoveNew = Array.Empty<int>();

        this.session.Saved += this.SessionOnSaved;

        // Only WFD_IDs whose rows were committed come back; a row skipped for a missing employee
        // stays in HR_Document_New and is retried next run.
        this.toRemoveNew = this.InternalPull(session);

        // With UsuwajWczytaneZapisy off, imported rows stay in HR_Document_New and only the
        // deleted-queue rows are cleared after save.
        if (!WebConConfiguration.Default.General.UsuwajWczytaneZapisy)
        {
            this.toRemoveNew = Array.Empty<int>();
        }

        // Runs after the import, so a WFD_ID listed in both tables ends up deleted in enova.
        this.toRemoveDeleted = Remove(session);
    }

    /// <summary>
    /// Deletes records with specified primary key in WebCon database from WebCon database, deletes data on event Saved in enova so it can be safe to delete records from configuration WebCon database
    /// </summary>
    /// <param name="tables"></param>
    private void RemoveFromTables(params Tuple<string, int[]>[] tables)
    {
        using var connection = new SqlConnection(this.config.GetWebConConnectionString());

        connection.Open();

        using var command = connection.CreateCommand();
        // A null client id becomes an empty string, so only rows whose client column holds an
        // empty string can match.
        command.Parameters.AddWithValue("@clientId", this.config.GetIPowerId(session) ?? string.Empty);

        foreach (var tbl in tables)
        {
            // An empty id list is skipped because IN () is not valid SQL.
            if (tbl.Item2.Length == 0)
            {
                continue;
            }

            // For [12, 7, 30] the seed gives ",12,7,30" and Trim drops the leading comma, leaving
            // "12,7,30"; the values are ints, so no quoting is needed.
            var ids = tbl.Item2.Aggregate(string.Empty, (s, i) => s + "," + i).Trim(',');
            log.Info($"Removing records from '{tbl.Item1}' table");
            log.Info($"Ids: {ids}");
            command.CommandText =
                $"DELETE FROM [{tbl.Item1}] WHERE [Client_ID_IPowerID] = @clientId and [{PrimaryKeyName}] in ({ids})";
            int i = command.ExecuteNonQuery();
            log.Info($"Records affected: {i}");
        }
    }

    private void SessionOnSaved(object sender, EventArgs e)
    {
        // Both tables are filtered by the same client id and WFD_ID column.
        this.RemoveFromTables(
            Tuple.Create("HR_Document_Deleted", this.toRemoveDeleted),
            Tuple.Create("HR_Document_New", this.toRemoveNew)
        );
    }

    public int[] InternalPull(Session session)
    {
        using var connection = new SqlConnection(this.config.GetWebConConnectionString());

        connection.Open();
        
        using var command = connection.CreateCommand();

        command.CommandText =
            "SELECT * FROM [HR_Document_New] WHERE [Client_ID_IPowerID] = @clientId";
        command.Parameters.AddWithValue("@clientId", this.config.GetIPowerId(session) ?? string.Empty);

        var filesModule = WebConFilesModule.GetInstance(session);

        List<int> wfds = new List<int>();
        using (var reader = command.ExecuteReader())
        {
            // The counter is written after a carriage return, so progress overwrites one console
            // line.
            int i = 1;
            while (reader.Read())
            {
                Console.Write($"\rPostęp {i++}");
                // Each row gets its own transaction and is committed only after the record is
                // fully updated; a row that throws is neither committed nor listed.
                using var trans = session.Logout(true);
                try
                {
                    // WFD_ID is read as text and parsed; a non-numeric value throws
                    // FormatException, which the catch below does not handle, so the whole Pull
                    // ends.
                    var wfd_id = Int32.Parse(reader.GetFieldValue<string>(reader.GetOrdinal(PrimaryKeyName)));

                    // A file that already has this WFD_ID is updated in place; otherwise a new
                    // WebConFile row is added.
                    var file = filesModule.WebConFiles.ByDocumentId[wfd_id]
                               ?? session.AddRow(new WebConFile());
                    log.Info($"Adding record '{wfd_id}'. Is already in enova database: {file.ID > 0}");
                    UpdateDocumentRecord(file, reader);

                    trans.Commit();

                    wfds.Add(wfd_id);
                }
                catch (RowNotFoundException ex)
                {
                    log.Error(ex.Message);
                }
            }
        }

        return wfds.ToArray();
    }

    /// <summary>
    /// Reads records with constraints ([Client_IPowerID] => this.config.GetIPowerId(session)) from "WebCon" 
    /// database from "HR_Document_Deleted" table and deletes their representation in enova
    /// </summary>
    public int[] Remove(Session session)
    {
        using var connection = new SqlConnection(this.config.GetWebConConnectionString());

        connection.Open();
        
        using var command = connection.CreateCommand();
        
        command.CommandText =
            $"SELECT [{PrimaryKeyName}] FROM [HR_Document_Deleted] WHERE [Client_ID_IPowerID] = @clientId";
        command.Parameters.AddWithValue("@clientId", this.config.GetIPowerId(session) ?? string.Empty);

        var filesModule = WebConFilesModule.GetInstance(session);

        List<int> wfds = new List<int>();
        using (var reader = command.ExecuteReader())
        {
            
            while (reader.Read())
            {
                using (var trans = session.Logout(true))
                {
                    var wfd_id = Int32.Parse(reader.GetFieldValue<string>(reader.GetOrdinal(PrimaryKeyName)));
                    // The lookup yields null when enova has no file for this id.
                    var file = filesModule.WebConFiles.ByDocumentId[wfd_id];
                    log.Info(
                        $"Removing record '{wfd_id}' from 'HR_Document_Deleted'. Record from database removed: {file != null}");
                    file?.Delete();

                    trans.Commit();

                    // Each id read is returned, including ids with no matching file, so those
                    // WebCon rows are cleared after save too.
                    wfds.Add(wfd_id);
                }
            }
        }

        return wfds.ToArray();
    }

    /// <summary>
    /// Looks the employee up by code and throws RowNotFoundException with a Polish message when
    /// WgKodu finds none.
    /// </summary>
    private static Pracownik GetEmployee(Session session, string code)
    {
        return KadryModule.GetInstance(session).Pracownicy.WgKodu[code]
               ?? throw new RowNotFoundException("Pracownik o kodzie '" + code + "' nie znaleziony w bazie");
    }

    /// <summary>
    /// Copies one reader row onto the file. With GetFieldValueSafe, NULL text columns become "" and
    /// NULL date columns become DateTime.MinValue.
    /// </summary>
    private static void UpdateDocumentRecord(WebConFile file, SqlDataReader reader)
    {
        file.DocumentSignature = reader.GetFieldValueSafe<string>(reader.GetOrdinal("Document_Signature"));
        file.BarcodeNumber = reader.GetFieldValueSafe<string>(reader.GetOrdinal("Barcode_Number"));
        file.PostingOrDeliveryNumber =
            reader.GetFieldValueSafe<string>(reader.GetOrdinal("Posting_or_delivery_number"));
        file.PostingDate = reader.GetFieldValueSafe<DateTime>(reader.GetOrdinal("Posting_date"));
        file.IssueDate = reader.GetFieldValueSafe<DateTime>(reader.GetOrdinal("Issue_date"));
        file.SenderMail = reader.GetFieldValueSafe<string>(reader.GetOrdinal("sender_mail"));
        file.ScanningDate = reader.GetFieldValueSafe<DateTime>(reader.GetOrdinal("date_and_time_of_scannig"));
        file.ScanningPerson = reader.GetFieldValueSafe<string>(reader.GetOrdinal("Person_who_scan_the_document"));
        file.PrimaryIndexingPerson =
            reader.GetFieldValueSafe<string>(reader.GetOrdinal("Person_who_did_primary_indexing"));
        file.FinalIndexingPerson =
            reader.GetFieldValueSafe<string>(reader.GetOrdinal("Person_who_did_final_indexing"));

        file.DocumentDate = (Date)reader.GetFieldValueSafe<DateTime>(reader.GetOrdinal("Document_date"));
        // Dates past Date.MaxValid are clamped; low values, including the MinValue produced from
        // NULL, are not.
        if (file.DocumentDate > Date.MaxValid)
        {
            file.DocumentDate = Date.MaxValid;
        }

        // A NULL Number_of_file becomes "", which int.Parse rejects with FormatException; the same
        // holds for Subcategory_id.
        file.FilesNumber = int.Parse(reader.GetFieldValueSafe<string>(reader.GetOrdinal("Number_of_file")));

        file.Category = reader.GetFieldValueSafe<string>(reader.GetOrdinal("Category"));
        file.Subcategory.SubcategoryId =
            int.Parse(reader.GetFieldValueSafe<string>(reader.GetOrdinal("Subcategory_id")));
        file.Subcategory.NameEnglish =
            reader.GetFieldValueSafe<string>(reader.GetOrdinal("Subcategory_name_eng"));
        file.Subcategory.NamePolish =
            reader.GetFieldValueSafe<string>(reader.GetOrdinal("Subcategory_name_pl"));

        file.FileCreationDate =
            (Date)reader.GetFieldValueSafe<DateTime>(reader.GetOrdinal("Creation_date_of_HR_file"));
        // This can throw after the earlier fields are already set; the caller then leaves the
        // row's transaction uncommitted.
        file.Employee = GetEmployee(file.Session,
            reader.GetFieldValueSafe<string>(reader.GetOrdinal("Employee_id")));
        file.DocumentType = reader.GetFieldValueSafe<string>(reader.GetOrdinal("Document_type"));
        file.DocumentNumber = reader.GetFieldValueSafe<string>(reader.GetOrdinal("Document_number"));
        file.CreationDate = reader.GetFieldValueSafe<DateTime>(reader.GetOrdinal("Creation_Date"));
        // ExternalId stores the same WFD_ID that InternalPull used to find this file.
        file.ExternalId = int.Parse(reader.GetFieldValueSafe<string>(reader.GetOrdinal(PrimaryKeyName)));
        file.ExternalAttachmentId = reader.GetFieldValueSafe<string>(reader.GetOrdinal("ATT_ID"));
        file.ExternalLink = reader.GetFieldValueSafe<string>(reader.GetOrdinal("Link_WFDID"));
        file.ExternalAttachmentLink = reader.GetFieldValueSafe<string>(reader.GetOrdinal("Link_ATTID"));
    }
}
