/*
 * Represents an assembly file in an address list as an AddressPath whose file is always flagged as
 * existing. It adds a slot for a loaded System.Reflection.Assembly, which starts null and is
 * filled through the Assembly property, and a flag, fixed at construction, telling whether the
 * object has contexts.
 */
using System.Xml.Serialization;

using GarteTo.DataModel.Localization;
using GarteTo.DataModel.Serialization;


namespace GarteTo.DataModel.UI.Windows.Forms
{
    public class AddressAssembly : AddressPath
	{
		#region constants

		internal const string LinqToSqlSourceAssemblyFullName = "GarteTo.DataModel.UI.Windows.Forms.LinqToSql.dll";


        #endregion constants

		#region Fields
		protected bool hasContexts;

        private System.Reflection.Assembly assembly;
        protected int currentContextIndex = -1;


		#endregion Fields
		#region constructors

		public AddressAssembly()
		{ }
		/// <summary>
		/// Passing true to the base marks the file as existing; the assembly reference stays null
		/// until a caller assigns it.
		/// </summary>
		public AddressAssembly(string path, bool objectHasContexts)
			: base(path, true)
        {
            this.assembly = null;
			hasContexts = objectHasContexts;
		}

		#endregion constructors

		#region public properties

        public System.Reflection.Assembly Assembly
        {
            get { return this.assembly; }
            set
            { this.assembly = value; }
        }
        public bool HasContexts
        {
            get { return hasContexts; }
        }
		#endregion public properties
	}

}
