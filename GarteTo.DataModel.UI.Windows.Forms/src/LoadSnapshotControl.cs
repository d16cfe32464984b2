/*
 * Lets the user pick a snapshot file from the shared recent snapshot list, or through an open-file
 * dialog whose file is added to that list and becomes the choice.
 */
using System.Windows.Forms;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	/// <summary>
	/// Выбор снимка базы данных из списка последних файлов или через диалог.
	/// </summary>
	internal sealed class LoadSnapshotControl : AddressListControl
	{
		internal LoadSnapshotControl(bool selectSourceDb)
			: base(WizardControl.WizardContext.LastSnapshots.GetBindingSource())
		{
		}

		internal string SnapshotFileName
		{
			// Empty until an entry is chosen; after that it is the entry's text.
			get { return this.Current == null ? string.Empty : this.Current.ToString(); }
		}

		internal bool IsValidControl()
		{
			return this.IsValidCurrent("DataModel.UI.Windows.Forms.LoadSnapshotControl", "databaseSnapshotPathIsNullMessage", "Select file of datbase snapshot");
		}

		protected override void Edit()
		{
			if (DataBindedControl.ResultOpenFileDialog(DataBindedControl.TypeFile.Snapshot, this.bindingSource) == DialogResult.OK)
			{
				this.AddNewElement(new AddressPath(DataBindedControl.OpenFileDialogFileName, true));
			}
		}
	}
}
