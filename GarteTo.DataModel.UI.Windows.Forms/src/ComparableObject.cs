/*
 * Holds one row of a database-object comparison list: either a named object with its schema,
 * comparison status and selection state, or a group row built from a name alone. The status is
 * turned into an image from the project resources, or into localized text, on every read, and a
 * status outside the known cases throws. The MyBosses list holds owner objects that IsMyBoss and
 * IsInGroupWith compare by reference. Other code in the assembly changes the flags and lists
 * directly.
 */
namespace GarteTo.DataModel.UI.Windows.Forms {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using GarteTo.DataModel.Localization;
    using GarteTo.DataModel.UI.Windows.Forms.Properties;

	/// <summary>
	/// Represents the object to compare.
	/// </summary>
	public sealed class ComparableObject {

        #region Fields

		private string objectName;
		private string schemaName;
        private ObjectStatus objectStatus;
	    /// <summary>
	    /// Rows start expanded, pass the filter and are enabled; any constructor leaves these
	    /// defaults unchanged.
	    /// </summary>
	    private bool isExpanded = true;
        private bool isChecked;
        private bool isGroup;
        /// <summary>
        /// Backs FilterPassed, so a row is shown until a filter sets this false.
        /// </summary>
        private bool visible = true;
        private object synchronizer;
        private List<Type> groupTypes = new List<Type>();
        private bool enabled = true;
        /// <summary>
        /// Entries are matched by reference identity, never by Equals, so equal but distinct
        /// objects count as different owners.
        /// </summary>
        private List<object> myBosses = new List<object>();
        #endregion

	    #region Creation

	    internal ComparableObject() { }

		internal ComparableObject(string objectName, string schemaName, ObjectStatus objectStatus, bool isChecked,
		                         bool isGroup) {
			this.objectName = objectName;
			this.schemaName = schemaName;
		    this.objectStatus = objectStatus;
			this.isChecked = isChecked;
			this.isGroup = isGroup;
		}

        /// <summary>
        /// A group row carries only its name, has no schema and a default status, and starts
        /// checked.
        /// </summary>
        internal ComparableObject(string groupName) {
            this.objectName = groupName;
            this.isGroup = true;
            this.isChecked = true;
        }

		#endregion

		#region Properties
		/// <summary>
		/// Gets the object name. 
		/// </summary>
		public string ObjectName
		{
			get { return objectName; }
			internal set { objectName = value; }
		}

		/// <summary>
		/// Gets the name of a schema that contains the database object.
		/// </summary>
		public string SchemaName
		{
			get { return schemaName; }
			internal set { schemaName = value; }
		}

		/// <summary>
		/// Gets a status of the database object.
		/// </summary>
	    internal ObjectStatus ObjectStatus {
		    get { return objectStatus; }
		    set { objectStatus = value; }
		}

        /// <summary>
		/// Gets an image indicating a status of a database object.
		/// </summary>
		public Image StatusImage {
			get { return GetStatusImage(); }
        }

		/// <summary>
		/// Gets a selection state. 
		/// </summary>
		public bool Checked {
			get { return isChecked; }
			set { isChecked = value; }
		}

        internal bool IsGroup {
            get { return isGroup; }
            set { isGroup = value; }
        }

	    internal bool IsExpanded {
	        get { return isExpanded; }
	        set { isExpanded = value; }
	    }

	    internal bool FilterPassed {
	        get { return visible; }
	        set { visible = value; }
	    }

		/// <summary>
		/// Gets text of object state.
		/// </summary>
		public string StatusText
		{
            get { return GetStatusText(); }
		}

        internal object Synchronizer {
            get { return synchronizer; }
            set { synchronizer = value; }
        }

        internal List<Type> GroupTypes {
            get { return groupTypes; }
        }

        internal bool Enabled {
            get { return enabled; }
            set { enabled = value; }
        }

        internal List<object> MyBosses {
            get { return myBosses; }
        }

        /// <summary>
        /// Returns true as soon as any stored owner is the very same instance as the candidate; an
        /// empty list or a null candidate with no null entry gives false.
        /// </summary>
        internal bool IsMyBoss(object candidate) {
            bool result = false;
            foreach(object boss in myBosses) {
                if (ReferenceEquals(candidate, boss)) {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// True when every owner of this row is also an owner of obj. This is one-sided: if this
        /// row has owners {A} and obj has {A, B}, the result is true, but swapped it is false. A
        /// row with no owners counts as grouped with anything.
        /// </summary>
        internal bool IsInGroupWith(ComparableObject obj) {
            bool result = true;
            foreach(object boss in myBosses) {
                // Once result is false, the && skips the remaining IsMyBoss calls, but the loop
                // still runs to the end.
                result = result && obj.IsMyBoss(boss);
            }

            return result;
        }

	    #endregion

	    #region Helpers

		/// <summary>
		/// Runs again on each StatusImage read, handing back the resource image for the current
		/// status.
		/// </summary>
		private Image GetStatusImage()
		{
			switch(ObjectStatus)
			{
				case ObjectStatus.Different:
					return Resources.Different;
				case ObjectStatus.Identical:
					return Resources.Identical;
				case ObjectStatus.SourceOnly:
					return Resources.SourceOnly;
				case ObjectStatus.TargetOnly:
					return Resources.TargetOnly;
                case ObjectStatus.None:
                    return Resources.None;
				default:
					throw new Exception("Invalid object status: " + ObjectStatus);
			}
		}

		private string GetStatusText()
		{
			switch(ObjectStatus)
			{
				case ObjectStatus.Different:
					return Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.ComparableObject", "different", "Different");
				case ObjectStatus.Identical:
					return Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.ComparableObject", "identical", "Identical");
				case ObjectStatus.SourceOnly:
					return Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.ComparableObject","sourceOnly", "New");
                case ObjectStatus.TargetOnly:
					return Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.ComparableObject", "targetOnly", "Delete");
                case ObjectStatus.None:
                    // None gets no text and skips the language lookup.
                    return string.Empty;
				default:
					throw new Exception("Invalid object status: " + ObjectStatus);
			}
		}

	    #endregion
    }
}
