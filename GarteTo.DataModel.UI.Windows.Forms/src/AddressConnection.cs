/*
 * Holds a SQL Server connection string as an address list entry. The settings live in a
 * SqlConnectionStringBuilder parsed from the inherited sourceString. Each property setter writes
 * into the builder and then regenerates sourceString from it, so the two stay in step. Changing
 * any value clears isTested. Text gives a localized summary for lists, ToString gives a storage
 * form, and a string that cannot be parsed turns the entry into a dummy with a null builder.
 */
using System;
using System.Text;
using System.Xml.Serialization;

using GarteTo.DataModel.Localization;
using GarteTo.DataModel.Serialization;


using System.Data.SqlClient;
using System.Data.Odbc;

using QWhale.Syntax;
using QWhale.Syntax.Parsers;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    public class AddressConnection : AddressDatabase
    {
        #region constants

        private const string Common = "DataModel.UI.Windows.Forms.Common";

        #endregion constants

        #region fields

        private SqlConnectionStringBuilder builder;

        #endregion fields

        #region constructors

        /// <summary>
		/// Creates new instance of AddressConnection with an empty connection string
		/// </summary>
        internal AddressConnection()
            : this(String.Empty)
        {
        }

        /// <summary>
        /// Creates new instance of AddressConnection and initialize its fields from incoming string
        /// with connection settings.
        /// </summary>
        /// <param name="connectionString">connection string with connection settings</param>
        internal AddressConnection(string connectionString)
            : base(connectionString)
        {
            // A builder that fails to parse the string turns the entry into a dummy, so later
            // members test IsDummy before touching the builder.
            if (!isDummyElement)
            {
                // Display mode is used here: null parts become empty, and the password is kept.
                this.builder = InitializeBuilder(this.sourceString, false);
                // An empty input is replaced by the builder's own default string, so a new entry
                // starts as a parsed string with integrated security on rather than as an empty
                // one.
                if (this.builder != null && string.IsNullOrEmpty(this.sourceString))
                    this.sourceString = this.builder.ConnectionString;
                // The builder is null only when the SqlConnectionStringBuilder constructor threw
                // in InitializeBuilder.
                isDummyElement = this.builder == null;
            }
        }

        #endregion constructors

        #region internal properties

        internal string UserID
        {
            get { return this.builder != null ? this.builder.UserID : String.Empty; }
			set
			{
				if (this.builder != null)
				{
                  // This keeps isTested true only if it was true and the value is unchanged. For
                  // example, with isTested true, changing UserID from "a" to "b" gives !(true &
                  // true), so isTested becomes false. Setting "a" again leaves it true, and a
                  // false flag stays false.
                  this.isTested &= !((this.isTested) & (this.builder.UserID != value));

					// A null user is stored as an empty string.
					this.builder.UserID = String.IsNullOrEmpty(value) ? String.Empty : value;
					this.sourceString = this.builder.ConnectionString;
				}
			}
        }
        internal string Password
        {
            get { return this.builder != null ? this.builder.Password : String.Empty; }
            set
            {
                if (builder != null)
                {
                    this.isTested &= !((this.isTested) & (this.builder.Password != value));

                    this.builder.Password = string.IsNullOrEmpty(value) ? string.Empty : value;
					this.sourceString = this.builder.ConnectionString;
				}
			}
        }
        internal string DataSource
        {
            // An empty DataSource is shown as the localized local-server name rather than as
            // blank.
            get { return this.builder != null && !String.IsNullOrEmpty(this.builder.DataSource) ? this.builder.DataSource : GetLocalServer(); }
            set
            {
                if (builder != null)
                {
                    this.isTested &= !((this.isTested) & (this.builder.DataSource != value));

                    // This maps the getter's display value back: setting "(Local)" or an empty
                    // string stores an empty DataSource, so reading and then writing it back does
                    // not turn the placeholder into a real server name.
                    this.builder.DataSource = String.IsNullOrEmpty(value) || value == GetLocalServer() ? String.Empty : value;
                    this.sourceString = this.builder.ConnectionString;
                }
            }

        }
        internal string InitialCatalog
        {
            // As with DataSource, an empty catalog reads back as the localized default-database
            // name.
            get { return this.builder != null && !String.IsNullOrEmpty(this.builder.InitialCatalog) ? this.builder.InitialCatalog : GetDefaultDatabase(); }
            set
            {
                if (builder != null)
                {
                    this.isTested &= !((this.isTested) & (this.builder.InitialCatalog != value));

                    // The default-database placeholder and empty input are both stored as an empty
                    // InitialCatalog.
                    this.builder.InitialCatalog = String.IsNullOrEmpty(value) || value == GetDefaultDatabase() ? String.Empty : value;
                    this.sourceString = this.builder.ConnectionString;
                }
            }

        }
        internal bool IntegratedSecurity
        {
            // With no builder this reports true, which matches the default that InitializeBuilder
            // gives an empty string.
            get { return this.builder != null ? this.builder.IntegratedSecurity : true; }
            set
            {
                if (this.builder != null)
                {
                    this.isTested &= !((this.isTested) & (this.builder.IntegratedSecurity != value));

                    this.builder.IntegratedSecurity = value;
                    this.sourceString = this.builder.ConnectionString;
                }
            }

        }
        /// <summary>
        /// Unlike ToString, this returns the builder's string as is, password included.
        /// </summary>
        internal string FullConnectionString
        {
            get { return this.builder != null ? this.builder.ConnectionString : String.Empty; }
        }

        #endregion internal properties

        #region public properties

        public override string Text
        {

            get
            {
                // For example, a builder with no server or database gives "Server: (Local).
                // Database: (Default database)." in the default language.
                StringBuilder text = IsDummy 
                    ? new StringBuilder(AddressDatabase.GetDummyText()) 
                    : new StringBuilder(String.Format("{0}: {1}. {2}: {3}.",
                                (Language.CurrentLanguage.GetString(Common, "server", "Server")), (builder.DataSource != String.Empty ? builder.DataSource : GetLocalServer()),
                                (Language.CurrentLanguage.GetString(Common, "database", "Database")), (builder.InitialCatalog != String.Empty ? builder.InitialCatalog : GetDefaultDatabase())));
                // The user name is appended only for SQL authentication, for example " User:
                // admin.".
                if (!IsDummy)
                    text.Append(builder.IntegratedSecurity ? "" : String.Format(" {0}: {1}.", Language.CurrentLanguage.GetString(Common, "user", "User"), builder.UserID));
                return text.ToString();
            }
            set
            {
                // The builder is parsed again, so the display text and ToString follow the new string.
                base.Text = value;
                // If the new string cannot be parsed, the builder is null and the entry becomes a
                // dummy.
                this.builder = InitializeBuilder(this.sourceString, false);
                isDummyElement = this.builder == null;
            }
        }


        #endregion public properties

        #region private methods

        /// <summary>
        /// Creates connection string builder
        /// </summary>
        private static SqlConnectionStringBuilder InitializeBuilder(string connectionString, bool isForStorage)
        {
            // Any exception is swallowed. If the constructor throws, null is returned. If a later
            // assignment throws, the partly adjusted builder is returned.
            SqlConnectionStringBuilder builder = null;
			try
			{
				// An empty string yields a fresh builder with integrated security switched on.
				if (string.IsNullOrEmpty( connectionString))
				{
                    builder = new SqlConnectionStringBuilder();
					builder.IntegratedSecurity = true;
				}
				else
				{
                    builder = new SqlConnectionStringBuilder(connectionString);
					builder.IntegratedSecurity = builder.IntegratedSecurity;
				}

				// Display mode only turns null parts into empty strings and keeps the password.
				if (!isForStorage)
				{
					builder.DataSource = string.IsNullOrEmpty( builder.DataSource) ? string.Empty : builder.DataSource;
					builder.InitialCatalog = string.IsNullOrEmpty( builder.InitialCatalog) ? string.Empty : builder.InitialCatalog;
					builder.UserID = !builder.IntegratedSecurity && string.IsNullOrEmpty( builder.UserID) ? string.Empty : builder.UserID;
					builder.Password = !builder.IntegratedSecurity && string.IsNullOrEmpty( builder.Password) ? string.Empty : builder.Password;
				}
				else
				{
                    // Storage mode always drops the password. It drops the user under integrated
                    // security and empties DataSource and InitialCatalog when they equal the
                    // localized placeholders.
                    builder.Password = string.Empty;
                    builder.UserID = builder.IntegratedSecurity ? string.Empty : builder.UserID;
                    builder.DataSource = string.IsNullOrEmpty(builder.DataSource) ||builder.DataSource == AddressConnection.GetLocalServer() ? string.Empty : builder.DataSource;
                    builder.InitialCatalog = string.IsNullOrEmpty(builder.InitialCatalog) || builder.InitialCatalog == GetDefaultDatabase() ? string.Empty : builder.InitialCatalog;

				}
			}
			catch
			{
			}

			return builder;
        }

        #endregion private methods

        #region internal methods

		/// <summary>
        /// for locale obtaining name of (local) server at filling DataSource
        /// </summary>
        internal static string GetLocalServer()
        {
            // Looked up at each call, so the placeholder follows the current language; "(Local)"
            // is the fallback.
            return Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.AddConnectionControl", "localServerName", "(Local)");
        }
        /// <summary>
        /// for locale obtaining name of (local) default database at filling InitialCatalog
        /// </summary>
        internal static string GetDefaultDatabase()
        {
            // Looked up at each call in the current language; "(Default database)" is the
            // fallback.
            return Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.AddConnectionControl", "defaultDatabaseName", "(Default database)");
        }

        #endregion internal methods

        #region ToString overloading

        public override string ToString()
        {
			// Dummy entries return their raw sourceString.
			string connectionString = this.sourceString;
			if(!IsDummy)
			{
				// The builder's string is parsed again in storage mode, so the result carries no
				// password. If that parse fails, the raw sourceString is returned.
				SqlConnectionStringBuilder builder = InitializeBuilder(this.builder.ConnectionString, true);
				connectionString = builder != null ? builder.ConnectionString : this.sourceString;
			}
            return connectionString;
        }
        #endregion ToString overloading
        #region public methods

        public override bool Equals(object other)
        {
            // Only another AddressConnection can be equal; the comparison itself is left to the
            // AddressDatabase overload.
            if (Object.ReferenceEquals(null, other)) return false;
            if (Object.ReferenceEquals(this, other)) return true;
            return other is AddressConnection && Equals((AddressDatabase)other);

        }
        /// <summary>
        /// Lower-casing the builder's string makes the hash ignore the letter case of the
        /// connection settings.
        /// </summary>
        public override int GetHashCode()
        {
            // 397 is an odd multiplier that spreads the base hash before it is combined with the
            // hash of the builder's string, so equal entries hash alike.
            return base.GetHashCode() * 397 ^ (this.builder != null ? this.builder.ConnectionString.ToLower().GetHashCode() : 0);
        }
        #endregion public methods
    }

}
