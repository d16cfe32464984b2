// Stand-in for SQL Server (a host this machine lacks): listens on a loopback port and runs a
// .sql file at start. Usage: SqlServer <port> <user> <password> [start.sql]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// Runs an optional start script in master, then serves each loopback TCP client a TDS session
    /// on its own background thread, forever.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: SqlServer <port> <user> <password> [start.sql]");
                return 2;
            }
            Server server = new Server(args[1], args[2]);
            if (args.Length > 3)
            {
                string database = "master";
                server.Execute(File.ReadAllText(args[3]), ref database);
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1," + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() =>
                {
                    try
                    {
                        using (client)
                            new TdsSession(client.GetStream(), server).Run();
                    }
                    catch (IOException)
                    {
                    }
                }) { IsBackground = true }.Start();
            }
        }
    }
}
