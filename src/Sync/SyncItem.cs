/*
 * Provides the SQL text builder that push sync items share: an upsert script keyed on one column,
 * plus quote escaping for string literals. Values are written into the script as literals, not
 * passed as parameters. SqlValue pairs a column name with its value.
 */
using System.Text;

namespace dorbenor.webcon.core.Sync;

public abstract class SyncItem
{
    /// <summary>
    /// Builds one transaction that updates the row with the given key or inserts it if absent;
    /// strings are quoted and escaped, other values go in through ToString and null as NULL.
    /// </summary>
    protected string BuildInsertOrUpdateSqlQuery(
        string tableName,
        string keyName,
        string id,
        SqlValue[] updates,
        SqlValue[] inserts)
    {
        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.AppendLine("BEGIN TRANSACTION");
        // updlock with serializable keeps the key range locked until commit, so no other
        // transaction can insert the same key between this check and the INSERT below.
        stringBuilder.AppendLine($"IF exists (SELECT * FROM [{tableName}] WITH (updlock, serializable) WHERE [{keyName}] = '{Escape(id)}')");
        stringBuilder.AppendLine("BEGIN");
        stringBuilder.AppendLine($"UPDATE [" + tableName + "] SET");
        for (int i = 0; i < updates.Length; i++)
        {
            SqlValue fs = updates[i];
            // Strings are quoted and escaped; other values are written with ToString, null as NULL.
            stringBuilder.AppendLine($"[{fs.Field}] = { (fs.Value is string s ? $"'{Escape(s)}'" : fs.Value?.ToString() ?? "NULL") }");
            // The comma starts the next line, e.g. "[A] = 1" then ",[B] = 'x'".
            if (i + 1 != updates.Length)
            {
                stringBuilder.Append(",");
            }
        }
        // The key is escaped too, e.g. id A'B gives WHERE [key] = 'A''B'.
        stringBuilder.AppendLine($"WHERE [{keyName}] = '{Escape(id)}'");
        stringBuilder.AppendLine("END");
        stringBuilder.AppendLine("ELSE");
        stringBuilder.AppendLine("BEGIN");
        stringBuilder.AppendLine($"INSERT INTO [{tableName}] (");
        // The insert column list can differ from the update list, as EmployeeSyncItem adds
        // Creation_date only here.
        for (int i = 0; i < inserts.Length; i++)
        {
            stringBuilder.Append($"[{inserts[i].Field}]");
            if (i + 1 != inserts.Length)
            {
                stringBuilder.Append(", ");
            }
        }
        stringBuilder.Append(")");
        stringBuilder.AppendLine("VALUES (");
        for (int i = 0; i < inserts.Length; i++)
        {
            SqlValue fs = inserts[i];
            stringBuilder.Append($"{ (fs.Value is string s ? $"'{Escape(s)}'" : fs.Value?.ToString() ?? "NULL") }");
            if (i + 1 != inserts.Length)
            {
                stringBuilder.Append(", ");
            }
        }
        stringBuilder.Append(")");
        stringBuilder.AppendLine("END");
        stringBuilder.AppendLine("COMMIT TRANSACTION");
        return stringBuilder.ToString();
    }

    protected static string Escape(string value)
    {
        // Doubles each single quote, e.g. it's becomes it''s inside a quoted literal; null stays
        // null.
        return value?.Replace("'", "''");
    }

    /// <summary>
    /// Immutable pair of column name and value; Value is written by the builder above.
    /// </summary>
    public readonly struct SqlValue
    {
        public SqlValue(string field, object value)
        {
            this.Field = field;
            this.Value = value;
        }

        public string Field { get; }
        public object Value { get; }
    }
}
