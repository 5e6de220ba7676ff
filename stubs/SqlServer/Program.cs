// Stand-in for SQL Server (not the real product): it speaks enough TDS for System.Data.SqlClient
// and hands every statement, translated from T-SQL, to PostgreSQL through Npgsql.
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn;

public static class Program
{
    public const string Database = "db_zk3";

    public static async Task<int> Main(string[] args)
    {
        int port = 1433;
        string pg = Environment.GetEnvironmentVariable("ZK_PG")
                    ?? "Host=127.0.0.1;Username=postgres;Password=postgres";
        var files = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port") port = int.Parse(args[++i]);
            else if (args[i] == "--pg") pg = args[++i];
            else files.Add(args[i]);
        }

        var admin = new NpgsqlConnectionStringBuilder(pg) { Database = "postgres", Pooling = false };
        using (var con = new NpgsqlConnection(admin.ConnectionString))
        {
            con.Open();
            // Every start drops the database, recreates it and loads it only from the given script
            // files, so nothing survives a restart; a real SQL Server database keeps its data.
            Exec(con, $"drop database if exists {Database} with (force)");
            Exec(con, $"create database {Database}");
        }
        var builder = new NpgsqlConnectionStringBuilder(pg) { Database = Database, SearchPath = "dbo,public" };
        string connectionString = builder.ConnectionString;
        var procedures = new Dictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);
        using (var con = new NpgsqlConnection(connectionString))
        {
            con.Open();
            Exec(con, "create schema dbo");
            // SQL Server reads a varbinary cast to int as a big-endian number of its last four bytes.
            Exec(con, @"create function public.varbinary_to_int(b bytea) returns int language sql immutable strict as
                        $$ select ('x' || right(lpad(encode(b, 'hex'), 8, '0'), 8))::bit(32)::int $$");
            Exec(con, "create cast (bytea as int) with function public.varbinary_to_int(bytea)");
            foreach (string file in files)
            {
                foreach (string batch in Regex.Split(File.ReadAllText(file), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (string.IsNullOrWhiteSpace(batch)) continue;
                    var proc = Procedure.TryParse(batch);
                    // Here a later CREATE PROCEDURE with the same name silently replaces the
                    // earlier one, where SQL Server refuses it because the object already exists.
                    if (proc != null) { procedures[proc.Name] = proc; continue; }
                    foreach (var stmt in Translator.Split(batch))
                    {
                        var t = Translator.Translate(stmt);
                        Exec(con, t.Sql);
                    }
                }
            }
        }

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in ready on 127.0.0.1:{port} (database DB_ZK3 on PostgreSQL)");
        while (true)
        {
            var client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() => new TdsSession(client, connectionString, procedures).Run());
        }
    }

    private static void Exec(NpgsqlConnection con, string sql)
    {
        using var cmd = new NpgsqlCommand(sql, con);
        cmd.ExecuteNonQuery();
    }
}

/// <summary>A CREATE PROCEDURE kept as T-SQL; its body runs statement by statement when called.</summary>
public class Procedure
{
    public string Name;
    public List<string> Parameters = new();
    public string Body;

    private static readonly Regex Header = new(
        @"^\s*create\s+proc(edure)?\s+(?<name>[\[\]\w\.]+)(?<params>.*?)\bas\b(?<body>.*)$",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);

    public static Procedure TryParse(string batch)
    {
        var m = Header.Match(Translator.StripComments(batch));
        if (!m.Success) return null;
        var p = new Procedure { Name = NormalizeName(m.Groups["name"].Value) };
        foreach (Match pm in Regex.Matches(m.Groups["params"].Value, @"@\w+"))
            p.Parameters.Add(pm.Value.ToLowerInvariant());
        string body = m.Groups["body"].Value.Trim();
        var be = Regex.Match(body, @"^begin\b(?<inner>.*)\bend\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        p.Body = be.Success ? be.Groups["inner"].Value : body;
        return p;
    }

    /// <summary>
    /// The schema part is dropped, so a procedure named dbo.p and one named p in another schema
    /// share one entry; SQL Server keeps procedures separate per schema.
    /// </summary>
    public static string NormalizeName(string name)
    {
        name = name.Replace("[", "").Replace("]", "");
        var parts = name.Split('.');
        return parts[^1];
    }
}
