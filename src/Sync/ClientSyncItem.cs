/*
 * Upserts one row describing the current enova database into the WebCon Client table, keyed on
 * Name, with its IPower id, name and NIP.
 */
using Microsoft.Data.SqlClient;
using dorbenor.webcon.core.Provider;
using Soneta.Business;
namespace dorbenor.webcon.core.Sync;

public class ClientSyncItem : SyncItem, IPushSyncItem
{
    private readonly IConfigInfoProvider config;

    public ClientSyncItem()
    {
        this.config = DependencyContainer.Instance.GetInstance<IConfigInfoProvider>();
    }

    public void Push(Session session)
    {
        using (var connection = new SqlConnection(this.config.GetWebConConnectionString()))
        {
            connection.Open();

            using var command = connection.CreateCommand();

            var fields = new[]
            {
                new SqlValue("Client_id_IpowerID", this.config.GetIPowerId(session)),
                new SqlValue("Name", this.config.GetDatabaseName(session)),
                new SqlValue("NIP", this.config.GetDatabaseNIP(session)),
            };

            // The same field list is used for both update and insert, and the key value is the
            // database name, which is also the Name column written.
            string sql = BuildInsertOrUpdateSqlQuery("Client", "Name", this.config.GetDatabaseName(session), fields,
                fields);

            command.CommandText = sql;
            command.ExecuteNonQuery();
        }
    }
}
