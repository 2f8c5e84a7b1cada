using dorbenor.webcon.core.Provider;
using Microsoft.Data.SqlClient;
using WebCon.Stub;

namespace dorbenor.webcon.tests;

/// <summary>
/// The WebCon stand-in started on a fresh copy of its seed data (plus the test's own SQL), with the
/// add-on's config provider registered as its actions register it.
/// </summary>
public sealed class WebConStandIn : IDisposable
{
    private readonly WebConServer server;

    public WebConStandIn(string extraSql = "")
    {
        var seed = Path.Combine(Path.GetTempPath(), $"seed-{Guid.NewGuid():N}.sql");
        File.WriteAllText(seed, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.sql")) + "\n" + extraSql);
        server = WebConServer.Start(seed);
        File.Delete(seed);

        if (!DependencyContainer.Instance.GetCurrentRegistrations().Any(x => x.ServiceType == typeof(IConfigInfoProvider)))
        {
            DependencyContainer.Instance.Register<IConfigInfoProvider, EnovaConfigInfoProvider>();
        }
    }

    /// <summary>Rows of a query on WebCon's database, each value as text (null for NULL).</summary>
    public List<string[]> Query(string sql)
    {
        using var connection = new SqlConnection(new EnovaConfigInfoProvider().GetWebConConnectionString());
        connection.Open();
        using var command = new SqlCommand(sql, connection);
        using var reader = command.ExecuteReader();
        var rows = new List<string[]>();
        while (reader.Read())
        {
            rows.Add(Enumerable.Range(0, reader.FieldCount)
                .Select(i => reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture))
                .ToArray());
        }
        return rows;
    }

    public void Dispose() => server.Dispose();
}
