// Stand-in for the WebCon BPS server (SQL over TDS + HTTP API), for local runs and tests.
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace WebCon.Stub;

/// <summary>
/// The SQL Server (TDS 7.4) side, as far as Microsoft.Data.SqlClient needs it: PRELOGIN with TLS,
/// LOGIN7, SQL batches, sp_executesql RPCs and attention, answered through <see cref="SqlRunner"/>.
/// </summary>
sealed class TdsServer : IDisposable
{
    const byte Batch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, Login7 = 0x10, Prelogin = 0x12;
    const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
    /// <summary>
    /// This collation is only announced to the client. Text comparisons run in SQLite, whose
    /// default BINARY collation is case-sensitive, unlike this case-insensitive SQL Server
    /// collation.
    /// </summary>
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General_CI_AS
    static readonly Lazy<X509Certificate2> Certificate = new(MakeCertificate);

    readonly Settings settings;
    readonly SqlRunner runner;
    readonly List<TcpListener> listeners = new();
    readonly ConcurrentDictionary<TcpClient, bool> clients = new();

    public TdsServer(Settings settings, SqlRunner runner)
    {
        this.settings = settings;
        this.runner = runner;
        _ = Certificate.Value;
        foreach (var address in new[] { IPAddress.Loopback, IPAddress.IPv6Loopback })
        {
            var listener = new TcpListener(address, settings.SqlPort);
            try { listener.Start(); }
            catch (SocketException) when (address.AddressFamily == AddressFamily.InterNetworkV6) { continue; } // no IPv6 here
            listeners.Add(listener);
            _ = AcceptLoop(listener);
        }
    }

    public void Dispose()
    {
        foreach (var listener in listeners) listener.Stop();
        foreach (var client in clients.Keys) client.Dispose();
    }

    static X509Certificate2 MakeCertificate()
    {
        using var rsa = RSA.Create(2048);
        var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        using var cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
        // Exported and loaded again so that the certificate carries its private key on every platform.
        return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
    }

    async Task AcceptLoop(TcpListener listener)
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; } // listener stopped
            clients[client] = true;
            _ = Task.Factory.StartNew(() => Serve(client), TaskCreationOptions.LongRunning);
        }
    }

    void Serve(TcpClient client)
    {
        try
        {
            client.NoDelay = true;
            var net = client.GetStream();
            if (ReadMessage(net).Type != Prelogin) return;
            Send(net, PreloginReply(), 4096);
            // TLS inside TDS: the handshake travels in PRELOGIN packets, then TLS carries the TDS packets.
            var wrapper = new HandshakeStream(net);
            using var ssl = new SslStream(wrapper);
            ssl.AuthenticateAsServer(new SslServerAuthenticationOptions
            {
                ServerCertificate = Certificate.Value,
                EnabledSslProtocols = SslProtocols.Tls12, // TLS 1.3 would send tickets after the handshake
            });
            wrapper.Handshaking = false;
            var login = ReadMessage(ssl);
            if (login.Type != Login7 || !LogIn(ssl, login.Data, out int packetSize)) return;
            while (true)
            {
                var (type, data) = ReadMessage(ssl);
                if (data == null) return;
                var w = new TokenWriter();
                switch (type)
                {
                    case Batch: RunBatch(w, data); break;
                    case Rpc: RunRpc(w, data); break;
                    // Attention is only acknowledged. Messages on a connection are handled one
                    // after another, so the request it meant to cancel has already run to its end,
                    // whereas SQL Server would stop a running request.
                    case Attention: w.Done(0xFD, DoneAttn, 0, 0); break;
                    default:
                        w.Error(8009, 16, $"The stand-in does not handle TDS message type 0x{type:X2}.");
                        w.Done(0xFD, DoneError, 0, 0);
                        break;
                }
                Send(ssl, w.ToArray(), packetSize);
            }
        }
        catch (Exception e) when (e is IOException or AuthenticationException or ObjectDisposedException or EndOfStreamException or SocketException)
        {
            // client went away or the server is stopping
        }
        finally
        {
            clients.TryRemove(client, out _);
            client.Dispose();
        }
    }

    static byte[] PreloginReply()
    {
        // Options VERSION, ENCRYPTION (ON), INSTOPT, THREADID, MARS (off): token, offset, length; then their data.
        byte[][] values = { new byte[] { 16, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x01 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        var ms = new MemoryStream();
        int offset = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++)
        {
            ms.Write(new byte[] { (byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)values[i].Length });
            offset += values[i].Length;
        }
        ms.WriteByte(0xFF);
        foreach (var v in values) ms.Write(v);
        return ms.ToArray();
    }

    bool LogIn(Stream s, byte[] d, out int packetSize)
    {
        string Field(int at) => Encoding.Unicode.GetString(d, U16(d, at), U16(d, at + 2) * 2);
        var password = d.AsSpan(U16(d, 44), U16(d, 46) * 2).ToArray();
        for (int i = 0; i < password.Length; i++)
        {
            int b = password[i] ^ 0xA5;
            password[i] = (byte)((b << 4 | b >> 4) & 0xFF);
        }
        string user = Field(40), database = Field(68);
        packetSize = Math.Clamp(BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(8)), 512, 32767);
        var w = new TokenWriter();
        bool ok = string.Equals(user, settings.User, StringComparison.OrdinalIgnoreCase)
            && Encoding.Unicode.GetString(password) == settings.Password
            && (database == "" || string.Equals(database, settings.Database, StringComparison.OrdinalIgnoreCase));
        if (!ok)
        {
            w.Error(18456, 14, $"Login failed for user '{user}'.");
            w.Done(0xFD, DoneError, 0, 0);
            Send(s, w.ToArray(), 4096);
            return false;
        }
        w.EnvChange(1, w.BVarChar(settings.Database), w.BVarChar("master"));
        w.EnvChange(7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[] { 0 });
        var ack = new TokenWriter();
        ack.U8(1).Bytes(0x74, 0x00, 0x00, 0x04).Bytes(ack.BVarChar("Microsoft SQL Server")).Bytes(16, 0, 0x07, 0xD0);
        w.U8(0xAD).U16(ack.Length).Bytes(ack.ToArray());
        w.EnvChange(4, w.BVarChar(packetSize.ToString()), w.BVarChar("4096"));
        w.Done(0xFD, 0, 0, 0);
        Send(s, w.ToArray(), 4096);
        return true;
    }

    void RunBatch(TokenWriter w, byte[] d)
    {
        int start = BinaryPrimitives.ReadInt32LittleEndian(d); // skip ALL_HEADERS
        var result = runner.Run(Encoding.Unicode.GetString(d, start, d.Length - start), new Dictionary<string, object>());
        WriteResults(w, result, 0xFD);
        if (result.Error != null) w.Done(0xFD, DoneError, 0, 0);
        else if (result.Statements.Count == 0) w.Done(0xFD, 0, 0, 0);
    }

    void RunRpc(TokenWriter w, byte[] d)
    {
        int p = BinaryPrimitives.ReadInt32LittleEndian(d); // skip ALL_HEADERS
        int nameLength = U16(d, p);
        p += 2;
        // Only sp_executesql is run, whether it is named or given as procedure id 10. Any other
        // name or id, such as sp_prepexec, gets a not-found error here, where SQL Server would run
        // it.
        string proc = nameLength == 0xFFFF ? (U16(d, p) == 10 ? "sp_executesql" : "#" + U16(d, p)) : Encoding.Unicode.GetString(d, p, nameLength * 2);
        p += (nameLength == 0xFFFF ? 2 : nameLength * 2) + 2; // + option flags
        BatchResult result;
        if (!proc.Split('.')[^1].Trim('[', ']').Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            result = new BatchResult { Error = $"Could not find stored procedure '{proc}'." };
        }
        else
        {
            var values = new List<(string Name, object Value)>();
            try
            {
                while (p < d.Length)
                {
                    string name = Encoding.Unicode.GetString(d, p + 1, d[p] * 2);
                    p += 1 + d[p] * 2 + 1; // name, status flags
                    values.Add((name, ReadValue(d, ref p)));
                }
                // sp_executesql: the statement, the declarations, then the named values.
                var parameters = values.Skip(2).ToDictionary(v => v.Name, v => v.Value);
                result = runner.Run(values[0].Value as string ?? "", parameters);
            }
            catch (NotSupportedException e)
            {
                result = new BatchResult { Error = e.Message };
            }
        }
        WriteResults(w, result, 0xFF);
        if (result.Error == null) w.U8(0x79).I32(0); // RETURNSTATUS
        w.Done(0xFE, result.Error == null ? (ushort)0 : DoneError, 0, 0);
    }

    /// <summary>One parameter value: NVARCHAR/VARCHAR (also max, as PLP), NTEXT/TEXT, INTN or BITN.</summary>
    static object ReadValue(byte[] d, ref int p)
    {
        byte type = d[p++];
        switch (type)
        {
            case 0xE7 or 0xA7 or 0xEF or 0xAF: // NVARCHAR, VARCHAR, NCHAR, CHAR
            {
                int max = U16(d, p);
                p += 2 + 5; // max length, collation
                byte[] bytes;
                if (max == 0xFFFF)
                {
                    ulong total = BinaryPrimitives.ReadUInt64LittleEndian(d.AsSpan(p));
                    p += 8;
                    if (total == ulong.MaxValue) return null;
                    var ms = new MemoryStream();
                    for (int chunk; (chunk = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(p))) != 0; p += chunk) ms.Write(d, p += 4, chunk);
                    p += 4;
                    bytes = ms.ToArray();
                }
                else
                {
                    int length = U16(d, p);
                    p += 2;
                    if (length == 0xFFFF) return null;
                    bytes = d[p..(p += length)];
                }
                return type is 0xE7 or 0xEF ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
            }
            case 0x63 or 0x23: // NTEXT, TEXT
            {
                p += 4 + 5; // max length, collation
                int length = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(p));
                p += 4;
                if (length < 0) return null;
                var bytes = d[p..(p += length)];
                return type == 0x63 ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
            }
            case 0x26 or 0x68: // INTN, BITN
            {
                int length = d[p + 1];
                p += 2;
                var span = d.AsSpan(p, length);
                p += length;
                return length switch
                {
                    0 => null,
                    1 => (long)span[0],
                    2 => (long)BinaryPrimitives.ReadInt16LittleEndian(span),
                    4 => (long)BinaryPrimitives.ReadInt32LittleEndian(span),
                    _ => BinaryPrimitives.ReadInt64LittleEndian(span),
                };
            }
            default:
                // Parameters of types SQL Server takes, such as DATETIME, DECIMAL or
                // UNIQUEIDENTIFIER, make the whole call fail here with this message.
                throw new NotSupportedException($"The stand-in does not take parameters of TDS type 0x{type:X2}.");
        }
    }

    /// <summary>Result sets and DONE (batch) or DONEINPROC (RPC) tokens per statement, then the error if any.</summary>
    static void WriteResults(TokenWriter w, BatchResult result, byte done)
    {
        for (int i = 0; i < result.Statements.Count; i++)
        {
            var st = result.Statements[i];
            if (st.Columns != null) WriteRows(w, st);
            bool more = done == 0xFF || result.Error != null || i < result.Statements.Count - 1;
            w.Done(done, (ushort)((more ? DoneMore : 0) | (st.Count >= 0 ? DoneCount : 0)), st.Command, Math.Max(st.Count, 0));
        }
        // Every failure is reported as error 50000, severity 16, state 1, whatever caused it. SQL
        // Server gives the specific number, such as 2627 for a duplicate key, so client code that
        // checks SqlException.Number sees 50000 here.
        if (result.Error != null) w.Error(50000, 16, result.Error);
    }

    static void WriteRows(TokenWriter w, StatementResult st)
    {
        w.U8(0x81).U16(st.Columns.Length); // COLMETADATA
        for (int i = 0; i < st.Columns.Length; i++)
        {
            w.I32(0).U16(0x0001); // user type, flags: nullable
            if (st.IsDate[i]) w.Bytes(0x6F, 8); // DATETIMN
            else w.U8(0xE7).U16(8000).Bytes(Collation); // NVARCHAR(4000)
            w.Bytes(w.BVarChar(st.Columns[i]));
        }
        foreach (var row in st.Rows)
        {
            w.U8(0xD1); // ROW
            for (int i = 0; i < row.Length; i++)
            {
                if (st.IsDate[i])
                {
                    if (row[i] is not DateTime t) { w.U8(0); continue; }
                    long ticks = (long)Math.Round(t.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    int days = (t.Date - new DateTime(1900, 1, 1)).Days;
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    w.U8(8).I32(days).I32((int)ticks);
                }
                else if (row[i] is string s)
                {
                    // Longer text is cut to 4000 characters because every text column is announced
                    // as NVARCHAR(4000). SQL Server would send an NVARCHAR(MAX) value whole.
                    if (s.Length > 4000) s = s[..4000];
                    w.U16(s.Length * 2).Bytes(Encoding.Unicode.GetBytes(s));
                }
                else w.U16(0xFFFF);
            }
        }
    }

    static int U16(byte[] d, int at) => BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at));

    /// <summary>Reads one whole TDS message (all its packets); Data is null when the peer closed.</summary>
    static (byte Type, byte[] Data) ReadMessage(Stream s)
    {
        var header = new byte[8];
        var ms = new MemoryStream();
        while (true)
        {
            if (s.ReadAtLeast(header, 8, throwOnEndOfStream: false) < 8) return (0, null);
            var payload = new byte[(header[2] << 8 | header[3]) - 8];
            s.ReadExactly(payload);
            ms.Write(payload);
            if ((header[1] & 0x01) != 0) return (header[0], ms.ToArray());
        }
    }

    /// <summary>Sends a reply message split into packets of at most packetSize bytes.</summary>
    static void Send(Stream s, byte[] data, int packetSize)
    {
        int chunk = packetSize - 8, offset = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(chunk, data.Length - offset);
            bool last = offset + n == data.Length;
            var packet = new byte[n + 8];
            packet[0] = Reply;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
            packet[6] = id++;
            Array.Copy(data, offset, packet, 8, n);
            s.Write(packet);
            offset += n;
        } while (offset < data.Length);
        s.Flush();
    }

    /// <summary>
    /// Under the SslStream: while handshaking, TLS bytes travel inside TDS PRELOGIN packets (headers
    /// stripped on read, added on write); afterwards bytes pass straight through.
    /// </summary>
    sealed class HandshakeStream(Stream inner) : Stream
    {
        int left; // payload bytes still unread in the current packet
        public bool Handshaking = true;

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (!Handshaking) return inner.Read(buffer, offset, count);
            if (count == 0) return 0;
            if (left == 0)
            {
                var header = new byte[8];
                if (inner.ReadAtLeast(header, 8, throwOnEndOfStream: false) < 8) return 0;
                left = (header[2] << 8 | header[3]) - 8;
            }
            int n = inner.Read(buffer, offset, Math.Min(count, left));
            left -= n;
            return n;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (!Handshaking) { inner.Write(buffer, offset, count); return; }
            var packet = new byte[count + 8];
            packet[0] = Prelogin;
            packet[1] = 0x01;
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
            packet[6] = 1;
            Array.Copy(buffer, offset, packet, 8, count);
            inner.Write(packet);
        }

        public override void Flush() => inner.Flush();
        public override bool CanRead => true;
        public override bool CanWrite => true;
        public override bool CanSeek => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }

    /// <summary>Little-endian token writer.</summary>
    sealed class TokenWriter
    {
        readonly MemoryStream ms = new();
        public int Length => (int)ms.Length;
        public byte[] ToArray() => ms.ToArray();
        public TokenWriter Bytes(params byte[] b) { ms.Write(b); return this; }
        public TokenWriter U8(int v) { ms.WriteByte((byte)v); return this; }
        public TokenWriter U16(int v) => Bytes((byte)v, (byte)(v >> 8));
        public TokenWriter I32(int v) => Bytes(BitConverter.GetBytes(v));
        public byte[] BVarChar(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue) =>
            U8(0xE3).U16(1 + newValue.Length + oldValue.Length).U8(type).Bytes(newValue).Bytes(oldValue);

        public void Done(byte token, ushort status, ushort command, long count) =>
            U8(token).U16(status).U16(command).Bytes(BitConverter.GetBytes(count));

        public void Error(int number, byte severity, string message)
        {
            var e = new TokenWriter();
            e.I32(number).U8(1).U8(severity).U16(message.Length).Bytes(Encoding.Unicode.GetBytes(message))
                .Bytes(e.BVarChar("WEBCON")).Bytes(e.BVarChar("")).I32(1);
            U8(0xAA).U16(e.Length).Bytes(e.ToArray());
        }
    }
}
