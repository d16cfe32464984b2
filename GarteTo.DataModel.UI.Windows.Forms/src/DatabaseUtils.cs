/*
 * Fills the wizard's server and database pickers using SQL Server Management Objects. Server
 * listing browses the network, adds the local default server and reports its name through the ref
 * parameter, while database listing reads one server's catalogue. Both swallow failures and return
 * whatever they have collected, so callers get a possibly empty array instead of an exception.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Resources;
using System.Collections.Generic;

using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Agent;

using GarteTo.DataModel.MsSql;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    static class DatabaseUtils
    {
        internal static string[] GetListServers(ref string currentName, bool checkVersion)
        {
            List<string> serverNames = new List<string>();            

            try
            {
                // Passing false asks for servers across the network, not only local ones.
                using (DataTable instances = SmoApplication.EnumAvailableSqlServers(false))
                {
                    foreach (DataRow row in instances.Rows)
                    {
                        // A row with no instance name gives the bare server name, otherwise
                        // "SERVER\INSTANCE"; duplicates are skipped.
                        string name = string.IsNullOrEmpty(row["Instance"].ToString()) ?
                                                          row["Server"].ToString() :
                                                          string.Format("{0}\\{1}", row["Server"], row["Instance"]);
                        if (!serverNames.Contains(name))
                        {
                            serverNames.Add(name);
                        }
                    }
                }
                
                // A Server built without a name refers to the local default instance; its name is
                // returned through currentName and added if the browse missed it.
                Server server = new Server();
                currentName = server.Name;

                if (!serverNames.Contains(currentName))
                {
                    serverNames.Add(currentName);
                }
            }
            catch
            {
            }
            
            // An empty list means browsing found nothing and the local server could not be named,
            // so the user is told to type a name.
            if (serverNames.Count == 0)
            {
                 MessageBox.Show(Localization.Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.DatabaseUtils", "serversNotFound", "Not found any SQL Servers. Enter the name of the SQL Server manually"),
                                 Localization.Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "exclamation", "Exclamation"),
                                 MessageBoxButtons.OK, MessageBoxIcon.Exclamation);                
            }

            return serverNames.ToArray();
        }

        internal static string[] GetListDatabases(string serverName, bool includeSystemDb)
        {
            List<string> databases = new List<string>();

            try
            {
                Server server = new Server(serverName);
                foreach (Microsoft.SqlServer.Management.Smo.Database database in server.Databases)
                {
                    // System databases such as master are listed only when includeSystemDb is
                    // true.
                    if (!database.IsSystemObject || includeSystemDb)
                    {
                        databases.Add(database.Name);
                    }
                }                
            }
            catch
            {
            }
            
            // A failure partway through returns the names read so far.
            return databases.ToArray();
        }
    }
}
