// Stand-in for the WebCon BPS server (SQL over TDS + HTTP API), for local runs and tests.
using System.Runtime.InteropServices;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace WebCon.Stub;

/// <summary>Settings read from webcon.json next to the assembly; they must match the add-on's.</summary>
sealed class Settings
{
    public int SqlPort { get; set; }
    public string Database { get; set; }
    public string User { get; set; }
    public string Password { get; set; }
    public int ApiPort { get; set; }
    public string ApiUser { get; set; }
    public string ApiPassword { get; set; }

    public static Settings Load(string path) => JsonSerializer.Deserialize<Settings>(File.ReadAllText(path),
        new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip });
}

/// <summary>
/// The stand-in server: a fresh temporary SQLite file built from the seed script, served over TDS
/// (SQL Server protocol) and over the HTTP API.
/// </summary>
public sealed class WebConServer : IDisposable
{
    static readonly string Here = Path.GetDirectoryName(typeof(WebConServer).Assembly.Location);

    readonly string dbPath;
    readonly SqliteConnection db;
    TdsServer tds;
    ApiServer api;
    internal Settings Settings { get; }

    WebConServer(string seedSqlPath)
    {
        Settings = Settings.Load(Path.Combine(Here, "webcon.json"));
        dbPath = Path.Combine(Path.GetTempPath(), $"webcon-{Guid.NewGuid():N}.db");
        db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dbPath, Pooling = false }.ToString());
        db.Open();
        using (var cmd = db.CreateCommand())
        {
            cmd.CommandText = File.ReadAllText(seedSqlPath);
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>Builds the database from the seed and starts both listeners.</summary>
    public static WebConServer Start(string seedSqlPath)
    {
        var server = new WebConServer(seedSqlPath);
        try
        {
            server.tds = new TdsServer(server.Settings, new SqlRunner(server.db));
            server.api = new ApiServer(server.Settings, server.db);
            return server;
        }
        catch
        {
            server.Dispose();
            throw;
        }
    }

    /// <summary>Stops both listeners and deletes the temporary database.</summary>
    public void Dispose()
    {
        api?.Dispose();
        tds?.Dispose();
        lock (db) db.Dispose();
        foreach (var suffix in new[] { "", "-journal", "-wal", "-shm" })
        {
            try { File.Delete(dbPath + suffix); } catch (IOException) { }
        }
    }
}

static class Program
{
    static void Main(string[] args)
    {
        var seed = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "seed.sql");
        using var server = WebConServer.Start(seed);
        var s = server.Settings;
        Console.WriteLine($"WebCon stand-in: SQL on localhost,{s.SqlPort} (database {s.Database}), " +
            $"HTTP API on http://localhost:{s.ApiPort}/; Ctrl+C or SIGTERM stops it.");
        using var stop = new ManualResetEventSlim();
        void OnSignal(PosixSignalContext c) { c.Cancel = true; stop.Set(); }
        using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, OnSignal);
        using var intr = PosixSignalRegistration.Create(PosixSignal.SIGINT, OnSignal);
        stop.Wait();
    }
}
