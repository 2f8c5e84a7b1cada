// Stand-in for the WebCon BPS server (SQL over TDS + HTTP API), for local runs and tests.
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace WebCon.Stub;

/// <summary>
/// The HTTP API: POST /api/auth/login gives a bearer token, GET /api/attachments gives a stored file.
/// </summary>
sealed class ApiServer : IDisposable
{
    readonly Settings settings;
    readonly SqliteConnection db;
    readonly HttpListener http = new();
    readonly ConcurrentDictionary<string, bool> tokens = new();

    public ApiServer(Settings settings, SqliteConnection db)
    {
        this.settings = settings;
        this.db = db;
        http.Prefixes.Add($"http://localhost:{settings.ApiPort}/");
        http.Start();
        _ = Loop();
    }

    public void Dispose() => http.Close();

    async Task Loop()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = await http.GetContextAsync(); }
            catch (Exception) { return; } // listener closed
            _ = Task.Run(() => Handle(context));
        }
    }

    void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        string path = request.Url.AbsolutePath.TrimEnd('/');
        try
        {
            if (request.HttpMethod == "POST" && path.Equals("/api/auth/login", StringComparison.OrdinalIgnoreCase)) Login(context);
            else if (request.HttpMethod == "GET" && path.Equals("/api/attachments", StringComparison.OrdinalIgnoreCase)) Attachment(context);
            else Json(context, 404, new { error = $"No endpoint {request.HttpMethod} {path}." });
        }
        catch (Exception e) when (e is not HttpListenerException)
        {
            Json(context, 500, new { error = e.Message });
        }
    }

    void Login(HttpListenerContext context)
    {
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        string user = null, password = null;
        try
        {
            using var json = JsonDocument.Parse(body);
            foreach (var property in json.RootElement.EnumerateObject())
            {
                if (property.Value.ValueKind != JsonValueKind.String) continue;
                if (property.Name.Equals("username", StringComparison.OrdinalIgnoreCase)) user = property.Value.GetString();
                if (property.Name.Equals("password", StringComparison.OrdinalIgnoreCase)) password = property.Value.GetString();
            }
        }
        catch (Exception e) when (e is JsonException or InvalidOperationException)
        {
            Json(context, 400, new { error = "The body is not a JSON object." });
            return;
        }
        if (user != settings.ApiUser || password != settings.ApiPassword)
        {
            Json(context, 400, new { error = "Invalid username or password." });
            return;
        }
        string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        tokens[token] = true;
        Json(context, 200, new { token });
    }

    void Attachment(HttpListenerContext context)
    {
        var request = context.Request;
        string authorization = request.Headers["Authorization"] ?? "";
        if (!authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) || !tokens.ContainsKey(authorization[7..].Trim()))
        {
            Json(context, 401, new { error = "Missing or unknown bearer token." });
            return;
        }
        string fileName;
        byte[] content;
        lock (db)
        {
            using var cmd = db.CreateCommand();
            cmd.CommandText = "SELECT File_name, Content FROM Attachments WHERE WFD_ID = $wfd AND ATT_ID = $att " +
                "AND Employee_ID = $employee AND Client_ID_IPowerID = $client";
            // The query string collection matches names case-insensitively.
            cmd.Parameters.AddWithValue("$wfd", (object)request.QueryString["wfd_id"] ?? DBNull.Value);
            cmd.Parameters.AddWithValue("$att", (object)request.QueryString["att_id"] ?? DBNull.Value);
            cmd.Parameters.AddWithValue("$employee", (object)request.QueryString["employee_id"] ?? DBNull.Value);
            cmd.Parameters.AddWithValue("$client", (object)request.QueryString["client_id_IpowerID"] ?? DBNull.Value);
            using var reader = cmd.ExecuteReader();
            if (!reader.Read())
            {
                Json(context, 404, new { error = "No attachment with these wfd_id, att_id, employee_id and client_id_IpowerID." });
                return;
            }
            fileName = reader.GetString(0);
            content = (byte[])reader.GetValue(1);
        }
        var response = context.Response;
        response.StatusCode = 200;
        response.ContentType = "application/pdf";
        response.Headers["Content-Disposition"] = $"attachment; filename=\"{fileName}\"";
        response.ContentLength64 = content.Length;
        response.OutputStream.Write(content);
        response.Close();
    }

    static void Json(HttpListenerContext context, int status, object body)
    {
        var bytes = JsonSerializer.SerializeToUtf8Bytes(body);
        var response = context.Response;
        response.StatusCode = status;
        response.ContentType = "application/json";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes);
        response.Close();
    }
}
