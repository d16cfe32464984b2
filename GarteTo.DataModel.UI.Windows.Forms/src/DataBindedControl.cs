using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;

using GarteTo.DataModel.Localization;
using GarteTo.DataModel.Serialization;


namespace GarteTo.DataModel.UI.Windows.Forms
{
    /// <summary>base class for control like ListBox containing elements of AddressDatabase type</summary>
    internal class DataBindedControl
#if NETCORE
        : System.Windows.Forms.UserControl
#else
        : UserControl
#endif
	{
		#region enum

		protected enum TypeFile { Snapshot, LinqAssembly }

		#endregion enum

		#region Fields

        const string DisplayMemberProperty = "Text";

        protected const string SectionCommon = "DataModel.UI.Windows.Forms.Common";

#if NETCORE
        protected System.Windows.Forms.BindingSource bindingSource;
#else
        protected BindingSource bindingSource;
#endif

        private ToolTip toolTip = new ToolTip();

        protected bool flgAfterRemove;
        private int startIndex;
        /// <summary>saves listcontrol for current bindingsource</summary>
        private ListControl list;

        private static OpenFileDialog openDialog;
        private static string openFileDialogFileName;

        private static string basePathSnapshot = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        private static string basePathAssembly = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		#endregion Fields

		#region methods

		protected void SetBindingSource( 
#if NETCORE
            System.Windows.Forms.BindingSource newBindingSource, 
            ListControl newBindingControl,
            System.Windows.Forms.Button deleteButton, 
            System.Windows.Forms.Button editButton)
#else
            BindingSource newBindingSource, 
            ListControl newBindingControl,
            Button deleteButton, 
            Button editButton)
#endif
        {
            this.bindingSource = newBindingSource;
            this.list = newBindingControl;
            startIndex = (int)this.bindingSource.DataSource.GetType().GetProperty("IndexFirst").GetValue(this.bindingSource.DataSource, null);
            newBindingControl.SuspendLayout();
            newBindingControl.DisplayMember = DataBindedControl.DisplayMemberProperty;
            newBindingControl.DataSource = this.bindingSource;
            newBindingControl.ResumeLayout(false);
            this.VisibleChanged += new EventHandler(DataBindedControl_VisibleChanged);

            toolTip.AutoPopDelay = 5000;
            toolTip.InitialDelay = 1000;
            toolTip.ReshowDelay = 500;
            toolTip.ShowAlways = true;

            toolTip.SetToolTip(deleteButton, Language.CurrentLanguage.GetString(SectionCommon, "deleteToolTip", "Remove selected item"));
            toolTip.SetToolTip(editButton, Language.CurrentLanguage.GetString(SectionCommon, "editToolTip", "Edit selected item"));
            
        }

        private void DataBindedControl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
                if (bindingSource != null)
                    bindingSource.ResetBindings(false);
        }

		#endregion methods

		#region static properties

		protected static string OpenFileDialogFileName
		{
			get { return openFileDialogFileName; }
		}

		#endregion static properties

        #region static methods

        private static string GetPathInitialDirectory(TypeFile typeFile, BindingSource bs)
        {
            string path = string.Empty;
            if (bs.Current != null && !((AddressDatabase)bs.Current).IsDummy)
                switch (typeFile)
                {
                    case TypeFile.Snapshot: 
                        DataBindedControl.basePathSnapshot = bs.Current.ToString(); 
                        break;
                    case TypeFile.LinqAssembly: 
                        DataBindedControl.basePathAssembly = bs.Current.ToString(); 
                        break;
                }

            switch (typeFile)
            {
                case TypeFile.Snapshot:
                    path = DataBindedControl.basePathSnapshot;
                    break;
                case TypeFile.LinqAssembly:
                    path = DataBindedControl.basePathAssembly;
                    break;
            }
            return path;
        }

        protected static DialogResult ResultOpenFileDialog(TypeFile typeFile, BindingSource bs)
        {
            OpenFileDialog dlg = openDialog = new OpenFileDialog();
            try
            {
                openDialog.FileName = GetPathInitialDirectory(typeFile, bs);


                StringBuilder filter = new StringBuilder();
                switch (typeFile)
                {
                    case TypeFile.Snapshot:
                        filter.AppendFormat( "{1} (*.{3})|*.{3}|{0} (*.xml)|*.xml|{2} (*.*)|*.*",
                        GarteTo.DataModel.Localization.Language.CurrentLanguage.GetString(SectionCommon, "xmlFiles", "Xml files"),
                        GarteTo.DataModel.Localization.Language.CurrentLanguage.GetString(SectionCommon, "dbsnapshot", "Database snapshots"),
                        GarteTo.DataModel.Localization.Language.CurrentLanguage.GetString(SectionCommon, "allFiles", "All files"),
                        SerializationInfo.CompressedFileExtension
                        );
                        break;
                    case TypeFile.LinqAssembly:
                        filter.AppendFormat( "{0} (*.dll;*.exe)|*.dll;*.exe", Language.CurrentLanguage.GetString(SectionCommon, "assembliesFiles", "Assembly files"));
                        filter.AppendFormat("|{0} (*.*)|*.*", Language.CurrentLanguage.GetString(SectionCommon, "allFiles", "All files"));
                        break;
                }
                openDialog.Filter = filter.ToString();

                openDialog.FilterIndex = 0;

                DialogResult result = openDialog.ShowDialog(Application.OpenForms[0]);

                if (result != DialogResult.OK)
                    return result;
                DataBindedControl.openFileDialogFileName = openDialog.FileName;

                switch (typeFile)
                {
                    case TypeFile.Snapshot: 
                        basePathSnapshot = openFileDialogFileName; 
                        break;
                    case TypeFile.LinqAssembly: 
                        basePathAssembly = openFileDialogFileName; 
                        break;
                }

                return result;
            }
            finally
            {
                dlg.Dispose();
            }
        }
		#endregion static methods

		private static DialogResult RemoveYesNo(object current)
		{
			string type = string.Empty;										
			if(current is AddressAssembly)
				type =  "addressAssembly"; 
			else if(current is AddressPath)
				type =  "addressPath";
			else if(current is AddressConnection)
				type =  "addressConnection";

			string addr = 
                GarteTo.DataModel.Localization.Language.CurrentLanguage.GetString(DataBindedControl.SectionCommon, type, string.Empty);
                    
            string text		=			
                string.Format(
                GarteTo.DataModel.Localization.Language.CurrentLanguage.GetString(DataBindedControl.SectionCommon, "deletePath", "Are you sure you want to remove {0}\n{1}\n from the list?"),
                addr, current);
			string caption = 
                Language.CurrentLanguage.GetString(DataBindedControl.SectionCommon, "deleteConfirm", "Confirm removable");
            
            return MessageBox.Show(text, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
		}
 
        protected void RemoveElement()
        {
                        if(bindingSource.Current == null||((AddressDatabase)bindingSource.Current).IsDummy)
				return;

			DialogResult result = RemoveYesNo(bindingSource.Current);
			if (result != DialogResult.Yes)
				return;
            flgAfterRemove = true;
            bindingSource.RemoveCurrent();
            
        }
        protected bool AddNewElement(AddressDatabase address)
        {
            if (bindingSource == null || address == null || list == null || !address.IsValid())
                return false;
            
            if (bindingSource.Contains(address))
                bindingSource.Remove(address);
            
            this.bindingSource.Insert(startIndex, address);
            bindingSource.Position = startIndex;
            this.list.SelectedIndex = startIndex;
            return true;
        }

        protected System.Windows.Forms.ToolTip ToolTip
        {
            get { return this.toolTip; }
        }

        internal virtual void Activate()
        {
            if (bindingSource != null)
                bindingSource.ResetBindings(false);
        }
}
}
