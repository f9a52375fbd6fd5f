// Stand-in for Microsoft SQL Server, written for this project: the program. It listens for TDS clients on 127.0.0.1 and
// serves each connection on its own task; the SQL work is done by SqlEngine over SQLite files in the data folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SqlServerStandIn
{
    /// <summary>SqlServerStandIn --port 1433 --data ./data --login sa --password secret</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 1433;
            string data = "data", login = "sa", password = null;
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (value == null ? null : args[i])
                {
                    case "--port" when int.TryParse(value, out int p) && p >= 0 && p <= 65535:
                        port = p;
                        break;
                    case "--data":
                        data = value;
                        break;
                    case "--login":
                        login = value;
                        break;
                    case "--password":
                        password = value;
                        break;
                    default:
                        password = null;
                        i = args.Length;
                        break;
                }
            }
            if (password == null)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn [--port 1433] [--data ./data] [--login sa] --password <secret>");
                return 2;
            }
            Directory.CreateDirectory(data);
            var engine = new SqlEngine(Path.GetFullPath(data));
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"listening on 127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                var connection = new TdsConnection(client, engine, login, password);
                Task.Factory.StartNew(connection.Run, TaskCreationOptions.LongRunning);
            }
        }
    }
}
