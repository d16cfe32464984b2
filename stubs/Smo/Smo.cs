// Stand-in for SQL Server Management Objects (Microsoft.SqlServer.Management.Smo): NuGet's SMO
// needs a Windows-only native library under Mono. Only what the wizard's DatabaseUtils calls:
// the server enumeration (no broadcast here, so no rows), the local server's name, and a
// server's databases read over System.Data.SqlClient with Windows authentication, as SMO does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.SqlServer.Management.Common
{
    /// <summary>The connection to a server that SMO objects read through.</summary>
    public class ServerConnection
    {
        public ServerConnection(string serverInstance)
        {
            this.ConnectionString = new SqlConnectionStringBuilder { DataSource = serverInstance, IntegratedSecurity = true }.ConnectionString;
        }

        public string ConnectionString { get; private set; }
    }
}

namespace Microsoft.SqlServer.Management.Smo.Agent
{
    /// <summary>The SQL Server Agent of a server; the wizard reads nothing of it.</summary>
    public class JobServer
    {
    }
}

namespace Microsoft.SqlServer.Management.Smo
{
    using Microsoft.SqlServer.Management.Common;

    public static class SmoApplication
    {
        public static DataTable EnumAvailableSqlServers(bool localOnly)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Server");
            table.Columns.Add("Instance");
            return table;
        }
    }

    public class SmoCollectionBase : IEnumerable
    {
        private readonly IEnumerable items;

        internal SmoCollectionBase(IEnumerable items)
        {
            this.items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    public class Database
    {
        public string Name { get; internal set; }
        public bool IsSystemObject { get; internal set; }
    }

    public class Server
    {
        private readonly ServerConnection connection;

        /// <summary>This machine's default instance.</summary>
        public Server() : this(Environment.MachineName)
        {
        }

        public Server(string name)
        {
            this.Name = name;
            this.connection = new ServerConnection(name);
        }

        public string Name { get; private set; }

        public SmoCollectionBase Databases
        {
            get
            {
                List<Database> databases = new List<Database>();
                using (SqlConnection sqlConnection = new SqlConnection(this.connection.ConnectionString))
                using (SqlCommand command = new SqlCommand("SELECT name, database_id FROM sys.databases", sqlConnection))
                {
                    sqlConnection.Open();
                    using (SqlDataReader reader = command.ExecuteReader())
                        while (reader.Read())
                            databases.Add(new Database { Name = reader.GetString(0), IsSystemObject = Convert.ToInt32(reader[1]) <= 4 });
                }
                return new SmoCollectionBase(databases);
            }
        }
    }
}
