/*
 * Pairs a database object's name and schema with an optional synchronizer, all three replaceable
 * later through setters.
 */
using GarteTo.DataModel.MsSql.Synchronizers;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    /// <exclude/>
    internal sealed class SynchronizableObject
    {
        /// <summary>
        /// Chains to the three-argument constructor with a null synchronizer, which can be assigned
        /// afterwards through the Synchronizer property.
        /// </summary>
        internal SynchronizableObject(string name, string schema) : this(name, schema, null)
		{
		}

        /// <summary>
        /// Stores arguments unchecked, so null name, schema or synchronizer are kept as given.
        /// </summary>
        internal SynchronizableObject(string name, string schema, Synchronizer synchronizer)
        {
            this.name = name;
            this.schema = schema;
            this.synchronizer = synchronizer;
        }
        
        internal string Name
        {
            get { return name; }
            set { name = value; }
        }		
        
        internal string Schema
		{
			get { return schema; }
            set { schema = value; }
		}

        internal Synchronizer Synchronizer
        {
            get { return synchronizer; }
            set { synchronizer = value; }
        }		


        private string name;
        private string schema;
        private Synchronizer synchronizer;
    }
}
