/*
 * Checks the address chosen in a database wizard, with one checker for each address kind: a SQL
 * Server connection, a snapshot file path or an assembly file. Each constructor casts the given
 * AddressDatabase to its own kind and seeds isValid with whether the cast worked, so Validate on a
 * checker of the wrong kind returns false at once. Validate then runs the real check, shows a
 * message box on failure and leaves its verdict in isValid. The connection checker may prompt for
 * a password. The path checker either confirms an existing file or writes the wizard's source
 * database to the new path. The assembly checker stores the found or loaded Assembly back into the
 * address.
 */
using System;
using System.IO;
using System.Reflection;
using Assembly = System.Reflection.Assembly;
using System.Windows.Forms;
using System.Security;
using System.Data;
using System.Data.SqlClient;

using GarteTo.DataModel.MsSql;
using GarteTo.DataModel.Serialization;
using GarteTo.DataModel.Localization;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    /// <summary>
    /// Base for checking a wizard address; isValid holds the outcome of the last check and,
    /// before any check, whether the address was of the expected subtype.
    /// </summary>
    abstract class AddressValider
    {
        /// <summary>
        /// Set by each constructor to whether the address had the expected kind, then overwritten
        /// by Validate with the check result; once it is false, Validate returns false without
        /// checking again.
        /// </summary>
        protected bool isValid;
        /// <summary>
        /// Text form of the address, set by the path and assembly checkers; the connection checker
        /// leaves it unset.
        /// </summary>
        protected string pathString;
        /// <summary>
        /// Message from the last failed check; the path checker reads an empty value as success.
        /// </summary>
        protected string errorString;
     
        public AddressValider()
        {
            // Starts empty because the path checker treats an empty errorString as no error.
            errorString = string.Empty;
        }

        /// <summary>
        /// The base check just reports isValid, so an address of the wrong subtype is never valid.
        /// </summary>
        internal virtual bool Validate()
        {
            return isValid;
        }
    }

    #region ConnectionValider

    /// <summary>
    /// Checks a connection address by opening it and mapping the server's major version to a
    /// supported release.
    /// </summary>
    class ConnectionValider : AddressValider
    {
        private AddressConnection connection;

        public ConnectionValider(AddressDatabase addressDB)
        {
            connection = addressDB as AddressConnection;
            // A non-connection address leaves isValid false and Validate fails without prompting.
            isValid = connection != null; 
        }

        internal override bool Validate()
        {
            // False here means the address was not a connection or an earlier check already
            // failed.
            if (!isValid)
            {
                return false;
            }

            // проверим е смог ли пользователь ввести пароль
            // Если нет - попросим его его ввести
            isValid = false;            
            // Keeps asking for credentials while SQL authentication is used and no password is
            // set; Cancel breaks out, and the connection test below still runs with the
            // credentials as they stand.
            while (!connection.IntegratedSecurity && string.IsNullOrEmpty(connection.Password))
            {
                using (ConfirmPasswordForm formConfirmPassword = new ConfirmPasswordForm())
                {
                    formConfirmPassword.UserName = connection.UserID;
                    // The first open form owns the dialog, so at least one form must be open when
                    // this runs.
                    if (formConfirmPassword.ShowDialog(Application.OpenForms[0]) != DialogResult.OK)
                    {
                        break;
                    }
                    // The user may also change the login name, so both values are written back to
                    // the address.
                    connection.UserID = formConfirmPassword.UserName;
                    connection.Password = formConfirmPassword.Password;
                }
            }
            
			// нашли SQL Server. Теперь надо проверить, доступна ли заданная база данных
			using (SqlConnection sqlConnection = new SqlConnection(connection.FullConnectionString))
			{
                // Stays null if opening the connection or parsing the version throws, which the
                // finally block reads as failure.
                SqlVersionEnum? version = null;
                try
                {
                    // Откроем и закроем соединение - просто чтоб проверить валидность
                    sqlConnection.Open();
                    // ServerVersion is a dotted string; for example "10.50.1600" parses to major
                    // 10.
                    Version ver = new Version(sqlConnection.ServerVersion);
                    sqlConnection.Close();

                    // Major 9 maps to SqlServer2005 and 10 to SqlServer2008; any other major, such
                    // as 11, becomes UnknownVersion and is rejected below.
                    switch (ver.Major)
                    {
                        case 9:
                            version = SqlVersionEnum.SqlServer2005;
                            break;
                        case 10:
                            version = SqlVersionEnum.SqlServer2008;
                            break;
                        default:
                            version = SqlVersionEnum.UnknownVersion;
                            break;
                    }  
                }
                catch (Exception exception)
                {
                    // The exception text is shown as is, and version stays null, so the check
                    // fails.
                    MessageBox.Show(exception.Message, Localization.Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.DatabaseUtils", "testConnectionFailed", "Failed to connect to a database"),
                                                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Closes the connection if Open succeeded but a later step threw before the
                    // explicit Close.
                    if (sqlConnection.State != ConnectionState.Closed)
                    {
                        sqlConnection.Close();
                    }

                    if (version != null)
                    {
                        // A reachable server with an unmapped version gets its own message, apart
                        // from the connection failure one.
                        if (version == SqlVersionEnum.UnknownVersion)
                        {
                            MessageBox.Show(Localization.Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.DatabaseUtils", "incorrectVersion",
                                                                                     "MS SQL Server of this Version not supported"),
                                            Localization.Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.DatabaseUtils", "testConnectionFailed",
                                                                                     "Failed to connect to a database"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    // Valid only when a connection was opened and the major version was 9 or 10.
                    isValid = version != null && version != SqlVersionEnum.UnknownVersion;
                }			
			}
		    
            return isValid;
        }   
    }

    #endregion //ConnectionValider

    #region PathValider

    /// <summary>
    /// Checks a snapshot path: an existing file must still be found for loading, and a new path
    /// must accept a write of the source database.
    /// </summary>
    class PathValider : AddressValider
    {
        /// <summary>
        /// Resource section for the localized messages of the save check.
        /// </summary>
        private const string section = "DataModel.UI.Windows.Forms.SaveSnapshotStepControl";

        private AddressPath path;

        internal PathValider(AddressDatabase addressDB)
        {
            path = addressDB as AddressPath;
            isValid = this.path != null;

            // Without a path address there is nothing to turn into pathString.
            if (path == null)
            {
                return;
            }

            pathString = path.ToString();
        }
        
        internal override bool Validate()
        {
            if (!isValid)
            {
                return false;
            }

            isValid = false;
            
            // An address that refers to an existing file is checked for loading; otherwise the
            // snapshot is written to the new path.
            if (path.IsExistsFile)
            {
                ValidateLoadedPath();
            }
            else
            {
                ValidateSavedPath();
            }

            return isValid;
        }

        private void ValidateSavedPath()
        {
            try
            {
                // A missing target folder is raised as ArgumentException so that it reuses that
                // catch block's message; GetDirectoryName can also throw on its own for a
                // malformed path.
                if (!Directory.Exists(Path.GetDirectoryName(pathString)))
                {
                    throw new ArgumentException();
                }

                FileInfo fileInfo = new FileInfo(pathString);
                // A file whose extension equals a dot plus
                // SerializationInfo.CompressedFileExtension is written in binary mode; any other
                // extension uses Write's default mode.
                if (fileInfo.Extension == "." + SerializationInfo.CompressedFileExtension)
                {
                    // The check really writes the wizard's source database, so a successful check
                    // leaves the file on disk.
                    WizardControl.WizardContext.SourceDatabase.Write(pathString, SerializationMode.Binary);
                }
                else
                {
                    WizardControl.WizardContext.SourceDatabase.Write(pathString);
                }
            }
            catch (ArgumentNullException)
            {
                // ArgumentNullException derives from ArgumentException and so must be caught
                // first, just as PathTooLongException must come before IOException.
                errorString = Language.CurrentLanguage.GetString(section, "argumentNullException", "The Path is a null reference");
            }
            catch (SecurityException)
            {
                errorString = Language.CurrentLanguage.GetString(section, "securityException", "You do not have the required permission");
            }
            catch (ArgumentException)
            {
                errorString = Language.CurrentLanguage.GetString(section, "argumentException", "The Path is empty, contains only white spaces, or contains invalid characters");
            }
            catch (UnauthorizedAccessException)
            {
                errorString = Language.CurrentLanguage.GetString(section, "unauthorizedAccessException", "Access to this Path denied");
            }
            catch (PathTooLongException)
            {
                errorString = Language.CurrentLanguage.GetString(section, "pathTooLongException", "Path must be less than 248 characters, and file name must be less than 260 characters");
            }
            catch (NotSupportedException)
            {
                errorString = Language.CurrentLanguage.GetString(section, "notSupportedException", "Path contains a colon (:) in the middle of the string");
            }
            catch (IOException)
            {
                errorString = Language.CurrentLanguage.GetString(section, "iOException", "Error of system input - output");
            }
            catch (Exception)
            {
                // Any other failure still yields a message, so an exception always leaves
                // errorString non-empty.
                errorString = Language.CurrentLanguage.GetString(section, "exception", "Unknown error");
            }

            // Any catch block above leaves errorString non-empty, which fails the check and shows
            // that message.
            isValid = errorString == string.Empty;
            if (!isValid)
            {
                MessageBox.Show(errorString, Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "exclamation", "Exclamation"),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void ValidateLoadedPath()
        {
            // An empty path gets its own prompt before the file lookup runs.
            if (string.IsNullOrEmpty(pathString))
            {
                errorString = Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.LoadSnapshotControl",
                                                                 "databaseSnapshotPathIsNullMessage", "Select file of datbase snapshot");
            }
            else
            {
                // Resetting here keeps a message from an earlier call from carrying over.
                errorString = string.Empty;
            }

            if (string.IsNullOrEmpty(errorString))
            {
                // The not-found text is the message, a colon, a line break and the path, so the
                // path appears on its own line under "Datbase snapshot is not found:".
                errorString =
                    File.Exists(pathString) ? string.Empty : string.Format("{0}:{1} {2}",
                                                                           Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.LoadSnapshotControl",
                                                                                                              "databaseSnapshotNotFoundMessage",
                                                                                                              "Datbase snapshot is not found"),
                                                                           Environment.NewLine, pathString);
            }

            if (!string.IsNullOrEmpty(errorString))
            {
                MessageBox.Show(errorString,
                                Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "exclamation", "Exclamation"),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // Success means both checks passed and errorString ended empty.
            isValid = errorString == string.Empty;
        }
    }

    #endregion //PathValider

    #region AssemblyValider

    /// <summary>
    /// Checks an assembly address by finding a matching loaded assembly or by loading the file.
    /// </summary>
    class AssemblyValider : AddressValider
    {
        /// <summary>
        /// The assembly address; Validate stores the matched or loaded Assembly in its Assembly
        /// property.
        /// </summary>
        private AddressAssembly assembly;
                
        /// <summary>
        /// Assemblies loaded in the app domain when the checker was built; any loaded later are not
        /// searched.
        /// </summary>
        private Assembly[] assemblies;

        public AssemblyValider(AddressDatabase addressDB)
        {
            assembly = addressDB as AddressAssembly;
            isValid = assembly != null;

            if (!isValid)
            {
                return;
            }

            // Makes the startup folder the process-wide working directory, so Path.GetFullPath in
            // Validate resolves a relative address against it.
            Environment.CurrentDirectory = Application.StartupPath;

            assemblies = AppDomain.CurrentDomain.GetAssemblies();

            pathString = assembly.ToString();
        }

        internal override bool Validate()
        {
            if (!isValid)
            {
                return false;
            }

            // Посмотрим - а вобще загружена ли возможно такая сборка?
            isValid = false;
            
            // Matches by file location, first as given and then as a full path; the loop does not
            // stop at a match, so the last matching assembly wins.
            foreach (Assembly loadedAssembly in assemblies)
            {
                // Location can throw for some assemblies, such as dynamic ones, and those are
                // skipped by the empty catch.
                try
                {
                    // Подобная сборка есть! Кто ведал??
                    if (loadedAssembly.Location == pathString || loadedAssembly.Location == Path.GetFullPath(pathString))
                    {
                        assembly.Assembly = loadedAssembly;
                    }
                }
                catch
                {
                }                
            }

            // This reads the property rather than whether a match was found, so a value the
            // address already held also counts.
            isValid = assembly.Assembly != null;
            
            // Не оказалось загруженной сборки - загрузим ее сами
            if (!isValid)
            {                
                LoadAssembly();
            }

            return isValid;
        }

        private void LoadAssembly()
        {            
            try
            {
                // Reads the file's assembly identity without loading it; a file that is not an
                // assembly throws BadImageFormatException, and a missing file also throws, and
                // both end in a message box.
                AssemblyName assemblyName = AssemblyName.GetAssemblyName(pathString);
                
                foreach (Assembly loadedAssembly in assemblies)
                {
                    // A second pass matches by full name, which finds the same assembly even when
                    // it was loaded from another location.
                    if (loadedAssembly.GetName().FullName == assemblyName.FullName)
                    {
                        assembly.Assembly = loadedAssembly;
                        break;
                    }
                }

                // Не оказалось загруженной сборки - загрузим ее сами                
                if (assembly.Assembly == null && assemblyName != null)
                {
                    // The file is loaded into the app domain only when no loaded assembly has the
                    // same identity.
                    assembly.Assembly = Assembly.LoadFrom(pathString);
                }

                // On any exception this line is skipped, and isValid stays false as Validate set
                // it.
                isValid = assembly.Assembly != null;
            }
            catch (BadImageFormatException)
            {
                string message = string.Format(Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.LinqToSqlDataSourceControl",
                                                                                  "badImageFormatException", "DLL or an executable program is invalid", pathString));

                MessageBox.Show(message, Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "error", "Error"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format("{0}{1}{2}", e.Message, Environment.NewLine, pathString), Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "error", "Error"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
    #endregion //AssemblyValider
}
