// Stand-in for the WebCon BPS server (SQL over TDS + HTTP API), for local runs and tests.
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;

namespace WebCon.Stub;

/// <summary>What one statement gave: a result set (Columns set; values are string, DateTime or null) and/or a row count (-1 for none).</summary>
sealed class StatementResult
{
    public string[] Columns;
    public bool[] IsDate;
    public List<object[]> Rows;
    public long Count = -1;
    public ushort Command; // TDS CurCmd: 0xC1 SELECT, 0xC3 INSERT, 0xC4 DELETE, 0xC5 UPDATE
}

/// <summary>The statements a batch carried out, and the message of the one that failed, if any.</summary>
sealed class BatchResult
{
    public readonly List<StatementResult> Statements = new();
    public string Error;
}

/// <summary>
/// Carries out the T-SQL the add-on sends on SQLite: splits a batch into statements, runs
/// IF/ELSE and BEGIN...END blocks, drops table hints and maps transaction statements.
/// </summary>
sealed class SqlRunner
{
    static readonly HashSet<string> StatementWords = new(StringComparer.OrdinalIgnoreCase)
        { "SELECT", "INSERT", "UPDATE", "DELETE", "IF", "ELSE", "BEGIN", "END", "COMMIT", "ROLLBACK", "CREATE", "DROP", "ALTER" };

    readonly SqliteConnection db;

    public SqlRunner(SqliteConnection db) => this.db = db;

    /// <summary>A token with the whitespace/comments before it; Word is set for bare words (upper case).</summary>
    sealed record Tok(string Lead, string Text, string Word);

    abstract record Node;
    sealed record Simple(List<Tok> Toks) : Node;
    sealed record Block(List<Node> Body) : Node;
    sealed record If(List<Tok> Condition, Node Then, Node Else) : Node;

    public BatchResult Run(string tsql, IReadOnlyDictionary<string, object> parameters)
    {
        var result = new BatchResult();
        lock (db)
        {
            try
            {
                var toks = Tokenize(tsql);
                int pos = 0;
                var nodes = new List<Node>();
                while (pos < toks.Count) nodes.Add(Parse(toks, ref pos));
                foreach (var node in nodes) Execute(node, parameters, result.Statements);
            }
            catch (Exception e)
            {
                // Any error ends the batch here, and an open transaction is rolled back. In SQL
                // Server with XACT_ABORT off, many runtime errors only end the failing statement:
                // the batch goes on and the transaction stays open.
                result.Error = e.Message;
                // A failed batch must not leave its transaction open on the shared connection.
                if (SQLitePCL.raw.sqlite3_get_autocommit(db.Handle) == 0)
                {
                    using var rollback = db.CreateCommand();
                    rollback.CommandText = "ROLLBACK";
                    rollback.ExecuteNonQuery();
                }
            }
        }
        return result;
    }

    static List<Tok> Tokenize(string s)
    {
        var toks = new List<Tok>();
        int i = 0;
        while (true)
        {
            int start = i;
            while (i < s.Length)
            {
                if (char.IsWhiteSpace(s[i])) i++;
                else if (At(s, i, "--")) { while (i < s.Length && s[i] != '\n') i++; }
                else if (At(s, i, "/*")) { int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? s.Length : e + 2; }
                else break;
            }
            if (i >= s.Length) return toks;
            string lead = s[start..i];
            start = i;
            char c = s[i];
            string word = null;
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c;
                for (i++; ; i++)
                {
                    if (i >= s.Length) throw new FormatException($"Unclosed quotation mark after the character string '{s[start..]}'.");
                    if (s[i] != close) continue;
                    if (i + 1 < s.Length && s[i + 1] == close) { i++; continue; } // doubled: escaped
                    i++;
                    break;
                }
            }
            else if (char.IsLetterOrDigit(c) || c is '_' or '@' or '#' or '$')
            {
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] is '_' or '@' or '#' or '$' or '.')) i++;
                word = s[start..i].ToUpperInvariant();
                if (word == "N" && i < s.Length && s[i] == '\'') { start = i; continue; } // N'..' is just '..' here
            }
            else i++;
            toks.Add(new Tok(lead, s[start..i], word));
        }
    }

    static bool At(string s, int i, string what) => string.CompareOrdinal(s, i, what, 0, what.Length) == 0;

    static bool IsWord(List<Tok> toks, int pos, params string[] words) =>
        pos < toks.Count && toks[pos].Word != null && words.Contains(toks[pos].Word);

    static Node Parse(List<Tok> toks, ref int pos)
    {
        if (IsWord(toks, pos, "IF"))
        {
            pos++;
            var condition = ReadUntilStatement(toks, ref pos, null);
            if (condition.Count == 0 || pos >= toks.Count) throw new FormatException("Incorrect syntax near 'IF'.");
            var then = Parse(toks, ref pos);
            Node otherwise = null;
            if (IsWord(toks, pos, "ELSE"))
            {
                pos++;
                if (pos >= toks.Count) throw new FormatException("Incorrect syntax near 'ELSE'.");
                otherwise = Parse(toks, ref pos);
            }
            return new If(condition, then, otherwise);
        }
        if (IsWord(toks, pos, "BEGIN") && !IsWord(toks, pos + 1, "TRAN", "TRANSACTION"))
        {
            pos++;
            var body = new List<Node>();
            while (!IsWord(toks, pos, "END"))
            {
                if (pos >= toks.Count) throw new FormatException("Incorrect syntax: BEGIN without END.");
                body.Add(Parse(toks, ref pos));
            }
            pos++;
            return new Block(body);
        }
        if (IsWord(toks, pos, "END", "ELSE")) throw new FormatException($"Incorrect syntax near '{toks[pos].Text}'.");
        var first = toks[pos++];
        var statement = new List<Tok> { first };
        statement.AddRange(ReadUntilStatement(toks, ref pos, first.Word));
        return new Simple(statement);
    }

    /// <summary>Reads tokens up to the next statement keyword at depth 0 (outside parentheses and CASE).</summary>
    static List<Tok> ReadUntilStatement(List<Tok> toks, ref int pos, string firstWord)
    {
        var list = new List<Tok>();
        int depth = 0, cases = 0;
        bool insertHasSource = false;
        for (; pos < toks.Count; pos++)
        {
            var t = toks[pos];
            if (t.Text == "(") depth++;
            else if (t.Text == ")") depth--;
            else if (depth == 0 && t.Word == "CASE") cases++;
            else if (depth == 0 && cases > 0 && t.Word == "END") cases--;
            else if (depth == 0 && t.Word == "VALUES") insertHasSource = true;
            else if (depth == 0 && cases == 0 && t.Word != null && StatementWords.Contains(t.Word))
            {
                string previous = list.Count > 0 ? list[^1].Word : null;
                bool continues = t.Word == "SELECT" && (previous is "UNION" or "ALL" or "EXCEPT" or "INTERSECT"
                    || firstWord == "INSERT" && !insertHasSource);
                if (!continues) break;
                insertHasSource = true;
            }
            list.Add(t);
        }
        return list;
    }

    void Execute(Node node, IReadOnlyDictionary<string, object> parameters, List<StatementResult> results)
    {
        switch (node)
        {
            case Block b:
                foreach (var n in b.Body) Execute(n, parameters, results);
                break;
            case If f:
                object value;
                using (var cmd = Command(Translate(f.Condition, true), parameters)) value = cmd.ExecuteScalar();
                bool holds = value switch { null => false, long l => l != 0, double d => d != 0, _ => true };
                var branch = holds ? f.Then : f.Else;
                if (branch != null) Execute(branch, parameters, results);
                break;
            case Simple s:
                results.Add(Exec(Translate(s.Toks), parameters));
                break;
        }
    }

    /// <summary>Maps transaction statements to SQLite's and removes table hints such as WITH (updlock, serializable).</summary>
    static string Translate(List<Tok> toks, bool condition = false)
    {
        string first = toks[0].Word;
        // Only the first word is passed to SQLite, so BEGIN TRAN, COMMIT TRANSACTION or ROLLBACK
        // TRAN with a name all become bare BEGIN, COMMIT or ROLLBACK. ROLLBACK TRAN to a savepoint
        // therefore rolls back everything here, whereas SQL Server rolls back only to that
        // savepoint.
        if (!condition && first is "BEGIN" or "COMMIT" or "ROLLBACK") return first;
        var kept = new List<Tok>();
        for (int i = 0; i < toks.Count; i++)
        {
            // Hints are dropped, not honoured. SQL Server would take update or range locks for
            // WITH (UPDLOCK, SERIALIZABLE); here only SQLite's own locking and the lock on the
            // shared connection apply.
            if (toks[i].Word == "WITH" && i + 1 < toks.Count && toks[i + 1].Text == "(")
            {
                int depth = 0;
                do depth += toks[++i].Text == "(" ? 1 : toks[i].Text == ")" ? -1 : 0;
                while (depth > 0 && i + 1 < toks.Count);
                continue;
            }
            kept.Add(toks[i]);
        }
        return (condition ? "SELECT " : "") + Text(kept);
    }

    static string Text(List<Tok> toks) => string.Concat(toks.Select(t => t.Lead + t.Text)).Trim();

    SqliteCommand Command(string sql, IReadOnlyDictionary<string, object> parameters)
    {
        var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        foreach (var p in parameters) cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
        return cmd;
    }

    StatementResult Exec(string sql, IReadOnlyDictionary<string, object> parameters)
    {
        using var cmd = Command(sql, parameters);
        using var reader = cmd.ExecuteReader();
        var result = new StatementResult();
        if (reader.FieldCount > 0)
        {
            result.Command = 0xC1;
            result.Columns = new string[reader.FieldCount];
            result.IsDate = new bool[reader.FieldCount];
            for (int i = 0; i < reader.FieldCount; i++)
            {
                result.Columns[i] = reader.GetName(i);
                var type = reader.GetDataTypeName(i).ToUpperInvariant();
                result.IsDate[i] = type.Contains("DATE") || type.Contains("TIME");
            }
            result.Rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                for (int i = 0; i < row.Length; i++)
                {
                    // Every non-date value is sent as invariant-culture text: an integer 42
                    // becomes '42', and a blob becomes 0x followed by hex digits. SQL Server would
                    // send int, bit or binary columns in their own types.
                    if (!reader.IsDBNull(i)) row[i] = result.IsDate[i] ? ParseDate(reader.GetValue(i)) : AsText(reader.GetValue(i));
                }
                result.Rows.Add(row);
            }
            result.Count = result.Rows.Count;
            return result;
        }
        string verb = sql.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries)[0].ToUpperInvariant();
        result.Command = verb switch { "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0 };
        if (result.Command != 0) result.Count = reader.RecordsAffected;
        return result;
    }

    /// <summary>Reads a stored date/time text such as '2026-03-02 10:15:00' or '2026-03-02 10:15:00.123'.</summary>
    static DateTime ParseDate(object value) => value switch
    {
        DateTime d => d,
        string s => DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces),
        _ => throw new FormatException($"Conversion failed when converting '{value}' to datetime."),
    };

    /// <summary>Any other value as the text sent for an NVARCHAR column.</summary>
    static string AsText(object value) => value switch
    {
        byte[] b => "0x" + Convert.ToHexString(b),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString(),
    };
}
