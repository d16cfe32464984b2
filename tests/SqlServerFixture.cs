using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>Starts the SQL Server stand-in on a free loopback port with the README's sample databases.</summary>
    public sealed class SqlServerFixture : IDisposable
    {
        /// <summary>
        /// Four levels up from the test binaries' folder is taken as the repository root.
        /// </summary>
        internal static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        private readonly Process process;

        public SqlServerFixture()
        {
            // The wizard offers its LINQ to SQL plug-in where the .NET 3.5 flag is set.
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5", "Install", 1);
            string exe = Path.Combine(Root, "stubs/SqlServer/bin/Debug/net48/SqlServer.exe");
            this.process = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" 0 tester Secret#1 \"{1}\"", exe, Path.Combine(Root, "examples/sample.sql")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            this.Port = this.process.StandardOutput.ReadLine().Split(',')[1];
        }

        internal string Port { get; private set; }

        internal string ConnectionString(string database, string password = "Secret#1")
        {
            // With Pooling=false each opened connection makes its own login, so every Open checks
            // the password again.
            return string.Format("Data Source=127.0.0.1,{0};Initial Catalog={1};User ID=tester;Password={2};Pooling=false", this.Port, database, password);
        }

        public void Dispose()
        {
            this.process.Kill();
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<SqlServerFixture>
    {
    }
}
