/*
 * A wizard step for choosing the file a database snapshot is saved to. The browse button opens a
 * save dialog and copies the chosen name into the text box. In predefined-settings mode, Activate
 * fills the box from the wizard context's target file name. ActivateNext checks the path and puts
 * it at the head of the wizard's recent-snapshot list, selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GarteTo.DataModel.Localization;
using GarteTo.DataModel.Serialization;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	internal sealed partial class SaveSnapshotStepControl : StepControlBase
	{
		#region constructors

		internal SaveSnapshotStepControl() :
			base()
		{
			this.InitializeComponent();
			// The handler can only be attached after InitializeComponent has created the button.
			browseButton.Click += new EventHandler(browseButton_Click);
		}

		#endregion constructors

		#region event handlers

		private void browseButton_Click( object sender, EventArgs e)
		{
			using (SaveFileDialog saveFileDialog = new SaveFileDialog())
			{
				// The format indices place the snapshot extension first, then XML, then all files.
				saveFileDialog.Filter = String.Format(
					"{1} (*.{3})|*.{3}|{0} (*.xml)|*.xml|{2} (*.*)|*.*",
					GarteTo.DataModel.Localization.Language.CurrentLanguage.GetString( "DataModel.UI.Windows.Forms.Common", "xmlFiles", "Xml files"),
					GarteTo.DataModel.Localization.Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "dbsnapshot", "Database snapshots"),
					GarteTo.DataModel.Localization.Language.CurrentLanguage.GetString( "DataModel.UI.Windows.Forms.Common", "allFiles", "All files"),
					SerializationInfo.CompressedFileExtension
				);
				saveFileDialog.FilterIndex = 0;

				// A cancelled dialog leaves the text box unchanged.
				if (saveFileDialog.ShowDialog( this) != DialogResult.OK)
					return;
				snapshotFileTextBox.Text = saveFileDialog.FileName;
			}
		}
		
		#endregion event handlers

		#region protected properties

		internal override string HeaderTitle
		{
			get { return GarteTo.DataModel.Localization.Language.CurrentLanguage.GetString( "DataModel.UI.Windows.Forms.SaveSnapshotStepControl", "HeaderTitle", "Saving database snapshot to a file"); }
		}

		internal override string HeaderText
		{
			get { return GarteTo.DataModel.Localization.Language.CurrentLanguage.GetString( "DataModel.UI.Windows.Forms.SaveSnapshotStepControl", "HeaderText", "Database snapshot saved to a file can be further used as source database to synchronize or compare with the other database structure."); }
		}

		internal override bool NeedOperationDescription
		{
			get { return true; }
		}

		internal override string OperationDescription
		{
			get { return WizardControl.WizardContext.GetOperationDescription( true, false); }
		}

		#endregion protected properties

		#region protected methods

		protected override void OnLoad( EventArgs e)
		{
			base.OnLoad( e);
			// This applies the localization bindings registered in InitializeComponent.
			lp.Localize();
		}

		internal override void Activate()
		{
			if (WizardControl.WizardContext.Mode == WizardMode.PredefinedSettings && 
				WizardControl.WizardContext.TargetFileName != null)
			{
				snapshotFileTextBox.Text = WizardControl.WizardContext.TargetFileName.ToString();
			}
		}

		internal override bool ActivateNext()
		{
			// false marks the file as not existing, since it has not been written yet.
			AddressPath address = new AddressPath(snapshotFileTextBox.Text, false);
			if (!address.IsValid())
				return false;

			BindingSource bindingSource = WizardControl.WizardContext.LastSnapshots.GetBindingSource();
			// Any equal entry is removed first, so the path appears only once and moves to the top
			// instead of being listed twice.
			if (bindingSource.Contains(address))
				bindingSource.Remove(address);

			// New entries go in at the list's IndexFirst, the same position AddNewElement uses for
			// other address lists.
			int index = ((AddressList<AddressPath>)bindingSource.DataSource).IndexFirst;
			bindingSource.Insert(index, address);

			bindingSource.Position = index;
			return true;
		}

		#endregion protected methods
	}
}
