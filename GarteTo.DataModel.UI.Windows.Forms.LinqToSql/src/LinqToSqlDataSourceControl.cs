/*
 * Lets the user pick an assembly from a list shared through the wizard context and lists the
 * DataContext types found in it, exposing the picked line as SelectedDataContext. Changing the
 * combo moves the binding source to the same index. A dummy entry opens the file dialog, while a
 * real one rebuilds the types list from the binding source's current entry. A successful browse
 * adds the file to the shared list and lists its types, and delete empties the types list before
 * removing the entry. PopulateListBoxByTypes sets linqAssembly and selectedAssembly, which the
 * types list handler and Activate read back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GarteTo.DataModel.Localization;
using GarteTo.DataModel.UI.Windows.Forms.Properties;

namespace GarteTo.DataModel.UI.Windows.Forms
{
  internal class LinqToSqlDataSourceControl : DataBindedControl
  {
	  public LinqToSqlDataSourceControl()
		  {
		  InitializeComponent();  // Метод InitializeComponent должен быть вызван первым!

		  // Runs after InitializeComponent because lp is created there.
		  lp.Localize();

		  // Binds the combo to the recent-assemblies list from the wizard context, and hands over
		  // the delete and browse buttons with it.
		  SetBindingSource(WizardControl.WizardContext.LastAssemblies.GetBindingSource(), comboBoxAssembly, deleteButton, browseButton);

		  ToolTip.SetToolTip(refreshButton, Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.Common", "refreshToolTip", "Refresh list of DataContext objects for selected assembly"));

		  this.comboBoxAssembly.SelectedIndexChanged += comboBoxAssembly_SelectedIndexChanged;

		  browseButton.Click += browseButton_Click;

		  deleteButton.Click += deleteButton_Click;
		  // Stays disabled until a real assembly entry is selected.
		  deleteButton.Enabled = false;

		  refreshButton.Click += refreshButton_Click;

		  typesListBox.SelectedIndexChanged += typesListBox_SelectedIndexChanged;
		}

    private void deleteButton_Click(object sender, EventArgs e)
    {
      // Passing true loads nothing and drops linqAssembly before the entry is removed.
      this.PopulateListBoxByTypes(this.typesListBox, true);
      this.RemoveElement();
    }

		private AddressLinqAssembly linqAssembly;

		/// <summary>
		/// The list starts on its "(New...)" entry.
		/// </summary>
		private int selectedAssemblyIndex;

		/// <summary>
		/// The entry whose types are listed: the other database step shares the list and may add to it.
		/// </summary>
		private object selectedAssembly;

		/// <summary>
		/// Lists the shared list's present entries with this step's choice selected.
		/// </summary>
		internal override void Activate()
		{
			base.Activate();
			// The chain assigns right to left, so selectedAssemblyIndex already matches when the
			// combo's SelectedIndex changes. The combo handler then returns early, without opening
			// the dialog or reloading types. If selectedAssembly is no longer in the list, IndexOf
			// gives -1 and Math.Max turns it into 0, the first entry.
			this.comboBoxAssembly.SelectedIndex = this.bindingSource.Position = this.selectedAssemblyIndex = Math.Max(0, this.bindingSource.IndexOf(this.selectedAssembly));
		}

		/// <summary>
		/// Only a selection in typesListBox sets this: the context on the selected line, or none.
		/// </summary>
		public AddressContext SelectedDataContext
		  {
		  get { return selectedDataContext; }
		  }
    AddressContext selectedDataContext;

    private void refreshButton_Click(object sender, EventArgs e)
    {
      // Syncs the binding position with the combo before Current is read. A null Current is
      // treated like a dummy entry.
      this.bindingSource.Position = comboBoxAssembly.SelectedIndex;
      this.PopulateListBoxByTypes(this.typesListBox, bindingSource.Current == null ? true : ((AddressAssembly) bindingSource.Current).IsDummy);
    }

    private void browseButton_Click(object sender, EventArgs e)
    {
		this.OpenFileDialog();
    }

    private void comboBoxAssembly_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Mono raises this event also when the list is shown or reset and the index stays.
      if (comboBoxAssembly.SelectedIndex == this.selectedAssemblyIndex)
        return;
      // Stored before the dialog can open, so a repeated event for the same index is ignored.
      this.selectedAssemblyIndex = comboBoxAssembly.SelectedIndex;
      this.bindingSource.Position = comboBoxAssembly.SelectedIndex;

      // A dummy entry stands for "browse": it opens the file dialog instead of listing types, and
      // deleting it is not allowed.
      if (this.bindingSource.Current != null && ((AddressAssembly)bindingSource.Current).IsDummy)
      {
        deleteButton.Enabled = false;
        this.OpenFileDialog();
        return;
      }

      deleteButton.Enabled = true;

      PopulateListBoxByTypes(typesListBox, false);
   }

    private void typesListBox_SelectedIndexChanged(object sender, EventArgs e)
    {

		// The placeholder line, or no line, leaves no context picked.
		this.selectedDataContext = null;
		if (linqAssembly == null || typesListBox.SelectedIndex < 0)
			return;
		  // List items were added in ListContexts order, so the index maps straight across. The
		  // linqAssembly null check keeps the placeholder line from being used as an index.
		  this.selectedDataContext = linqAssembly.ListContexts[typesListBox.SelectedIndex];
		}

    /// <summary>
    /// Flips between the Control colour and white on every change rather than reading Enabled, so
    /// each enable or disable swaps the colour.
    /// </summary>
    private void typesListBox_EnabledChanged(object sender, EventArgs e)
    {
      if (typesListBox.BackColor == SystemColors.Control)
        typesListBox.BackColor = Color.White;
      else
        typesListBox.BackColor = SystemColors.Control;
    }

	  private Assembly CurrentDomain_ReflectionOnlyAssemblyResolve(object sender, ResolveEventArgs args)
	  {
		  return Assembly.ReflectionOnlyLoad(args.Name);
	  }

		private void OpenFileDialog()
		{
			// Right after a removal the dialog is skipped once, and the flag is cleared.
			if (!this.flgAfterRemove)
			{
				// On OK the picked file is added to the shared list as a new entry. When
				// AddNewElement returns false, the types list is emptied with no placeholder line.
				if (DataBindedControl.ResultOpenFileDialog(DataBindedControl.TypeFile.LinqAssembly, this.bindingSource) == DialogResult.OK)
				{
				if (this.AddNewElement(new AddressAssembly(DataBindedControl.OpenFileDialogFileName, true)))
					PopulateListBoxByTypes(this.typesListBox, false);
				else
					typesListBox.Items.Clear();
				}
			}
			else
				this.flgAfterRemove = false;
		}

		/// <summary>
		/// With asDefault true nothing is loaded, so only the placeholder line is shown and
		/// linqAssembly is cleared. With false, the binding source's current entry is read, and it
		/// must be an AddressAssembly.
		/// </summary>
		private void PopulateListBoxByTypes(ListBox listBox, bool asDefault)
	  {
	    listBox.Items.Clear();


		if (!asDefault)
		  {
		  // Remembered so Activate can find this entry again after the shared list changes.
		  selectedAssembly = bindingSource.Current;
		  linqAssembly = new AddressLinqAssembly((AddressAssembly)bindingSource.Current);
		  foreach (var context in linqAssembly.ListContexts)
			  listBox.Items.Add(context.Text);
		  }

        // With no contexts found, linqAssembly is cleared and a placeholder line is shown, so
        // selecting it never sets a context.
        if (listBox.Items.Count == 0)
        {
			linqAssembly = null;
          listBox.Items.Add(Language.CurrentLanguage.GetString("DataModel.UI.Windows.Forms.LinqToSqlDataSourceControl", "notFoundDataContextTypes", "DataContext types are not found."));
        }

        // The list always holds at least one item here, so index 0 is valid.
        listBox.SelectedIndex = 0;
    }

    /// <summary>
    /// The designer container is disposed only on the disposing path, then the base Dispose runs.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label pathToAssemblyLabel;
		private System.Windows.Forms.ListBox typesListBox;
		private GarteTo.DataModel.Localization.LocalizationProvider lp;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private System.Windows.Forms.Label typesLabel;
		private System.Windows.Forms.Button refreshButton;
		private System.Windows.Forms.ComboBox comboBoxAssembly;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Button browseButton;

		/// <summary>
		/// Lays out a three-column table. The path label spans row 0, the combo with the browse and
		/// delete buttons fills row 1, an inner panel holds the types label and refresh button in
		/// row 2, and the types list fills row 3.
		/// </summary>
		private void InitializeComponent()
	  {
		  this.components = new System.ComponentModel.Container();
		  this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
		  this.pathToAssemblyLabel = new System.Windows.Forms.Label();
		  this.lp = new GarteTo.DataModel.Localization.LocalizationProvider(this.components);
		  this.comboBoxAssembly = new System.Windows.Forms.ComboBox();
		  this.typesListBox = new System.Windows.Forms.ListBox();
		  this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
		  this.typesLabel = new System.Windows.Forms.Label();
		  this.refreshButton = new System.Windows.Forms.Button();
		  this.browseButton = new System.Windows.Forms.Button();
		  this.deleteButton = new System.Windows.Forms.Button();
		  this.tableLayoutPanel1.SuspendLayout();
		  this.tableLayoutPanel3.SuspendLayout();
		  this.SuspendLayout();
		  // 
		  // tableLayoutPanel1
		  // 
		  this.tableLayoutPanel1.ColumnCount = 3;
		  this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		  this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		  this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		  this.tableLayoutPanel1.Controls.Add(this.browseButton, 1, 1);
		  this.tableLayoutPanel1.Controls.Add(this.pathToAssemblyLabel, 0, 0);
		  this.tableLayoutPanel1.Controls.Add(this.comboBoxAssembly, 0, 1);
		  this.tableLayoutPanel1.Controls.Add(this.typesListBox, 0, 3);
		  this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 2);
		  this.tableLayoutPanel1.Controls.Add(this.deleteButton, 2, 1);
		  this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
		  this.lp.SetLocalization(this.tableLayoutPanel1, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {}));
		  this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
		  this.tableLayoutPanel1.Name = "tableLayoutPanel1";
		  this.tableLayoutPanel1.RowCount = 4;
		  this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
		  this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
		  this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
		  this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
		  this.tableLayoutPanel1.Size = new System.Drawing.Size(455, 376);
		  this.tableLayoutPanel1.TabIndex = 0;
		  // 
		  // pathToAssemblyLabel
		  // 
		  this.pathToAssemblyLabel.AutoSize = true;
		  this.tableLayoutPanel1.SetColumnSpan(this.pathToAssemblyLabel, 3);
		  this.lp.SetLocalization(this.pathToAssemblyLabel, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {
            new GarteTo.DataModel.Localization.LocalizationBind("DataModel.UI.Windows.Forms.LinqToSqlDataSourceControl", "pathToAssembly", "Text", "Path to assembly")}));
		  this.pathToAssemblyLabel.Location = new System.Drawing.Point(3, 3);
		  this.pathToAssemblyLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
		  this.pathToAssemblyLabel.Name = "pathToAssemblyLabel";
		  this.pathToAssemblyLabel.Size = new System.Drawing.Size(87, 13);
		  this.pathToAssemblyLabel.TabIndex = 0;
		  this.pathToAssemblyLabel.Text = "Path to assembly";
		  // 
		  // comboBoxAssembly
		  // 
		  this.comboBoxAssembly.Dock = System.Windows.Forms.DockStyle.Fill;
		  this.comboBoxAssembly.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		  this.comboBoxAssembly.FormattingEnabled = true;
		  this.lp.SetLocalization(this.comboBoxAssembly, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {}));
		  this.comboBoxAssembly.Location = new System.Drawing.Point(3, 29);
		  this.comboBoxAssembly.Name = "comboBoxAssembly";
		  this.comboBoxAssembly.Size = new System.Drawing.Size(385, 21);
		  this.comboBoxAssembly.TabIndex = 1;
		  // 
		  // typesListBox
		  // 
		  this.tableLayoutPanel1.SetColumnSpan(this.typesListBox, 3);
		  this.typesListBox.Dock = System.Windows.Forms.DockStyle.Fill;
		  this.typesListBox.FormattingEnabled = true;
		  this.lp.SetLocalization(this.typesListBox, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {}));
		  this.typesListBox.Location = new System.Drawing.Point(3, 86);
		  this.typesListBox.Name = "typesListBox";
		  this.typesListBox.Size = new System.Drawing.Size(449, 277);
		  this.typesListBox.TabIndex = 2;
		  this.typesListBox.EnabledChanged += new System.EventHandler(this.typesListBox_EnabledChanged);
		  // 
		  // tableLayoutPanel3
		  // 
		  this.tableLayoutPanel3.AutoSize = true;
		  this.tableLayoutPanel3.ColumnCount = 2;
		  this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel3, 3);
		  this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		  this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
		  this.tableLayoutPanel3.Controls.Add(this.typesLabel, 0, 0);
		  this.tableLayoutPanel3.Controls.Add(this.refreshButton, 1, 0);
		  this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
		  this.lp.SetLocalization(this.tableLayoutPanel3, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {}));
		  this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 54);
		  this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
		  this.tableLayoutPanel3.Name = "tableLayoutPanel3";
		  this.tableLayoutPanel3.RowCount = 1;
		  this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
		  this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
		  this.tableLayoutPanel3.Size = new System.Drawing.Size(455, 29);
		  this.tableLayoutPanel3.TabIndex = 4;
		  // 
		  // typesLabel
		  // 
		  this.typesLabel.AutoSize = true;
		  this.typesLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
		  this.lp.SetLocalization(this.typesLabel, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {
            new GarteTo.DataModel.Localization.LocalizationBind("DataModel.UI.Windows.Forms.LinqToSqlDataSourceControl", "dataContexTypes", "Text", "DataContext types")}));
		  this.typesLabel.Location = new System.Drawing.Point(3, 6);
		  this.typesLabel.Name = "typesLabel";
		  this.typesLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
		  this.typesLabel.Size = new System.Drawing.Size(386, 23);
		  this.typesLabel.TabIndex = 2;
		  this.typesLabel.Text = "DataContext types";
		  // 
		  // refreshButton
		  // 
		  this.refreshButton.AutoSize = true;
		  this.refreshButton.Image = global::GarteTo.DataModel.UI.Windows.Forms.Properties.Resources.arrow_refresh;
		  this.refreshButton.Location = new System.Drawing.Point(395, 3);
		  this.refreshButton.MinimumSize = new System.Drawing.Size(57, 23);
		  this.refreshButton.Name = "refreshButton";
		  this.refreshButton.Size = new System.Drawing.Size(57, 23);
		  this.refreshButton.TabIndex = 3;
		  this.refreshButton.UseVisualStyleBackColor = true;
		  // 
		  // this.browseButton
		  // 
		  this.browseButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		  this.browseButton.Image = global::GarteTo.DataModel.UI.Windows.Forms.Properties.Resources.EditTableHS;
		  this.lp.SetLocalization(this.browseButton, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {}));
		  this.browseButton.Location = new System.Drawing.Point(394, 28);
		  this.browseButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
		  this.browseButton.Name = "browseButton";
		  this.browseButton.Size = new System.Drawing.Size(26, 23);
		  this.browseButton.TabIndex = 0;
		  this.browseButton.UseVisualStyleBackColor = true;
		  // 
		  // deleteButton
		  // 
		  this.deleteButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		  this.deleteButton.Image = global::GarteTo.DataModel.UI.Windows.Forms.Properties.Resources.DeleteHS;
		  this.lp.SetLocalization(this.deleteButton, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {}));
		  this.deleteButton.Location = new System.Drawing.Point(426, 28);
		  this.deleteButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
		  this.deleteButton.Name = "deleteButton";
		  this.deleteButton.Size = new System.Drawing.Size(26, 23);
		  this.deleteButton.TabIndex = 5;
		  this.deleteButton.UseVisualStyleBackColor = true;
		  // 
		  // lp
		  // 
		  this.lp.SetLocalization(this.lp, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {}));
		  // 
		  // LinqToSqlDataSourceControl
		  // 
		  this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		  this.Controls.Add(this.tableLayoutPanel1);
		  this.lp.SetLocalization(this, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {}));
		  this.Name = "LinqToSqlDataSourceControl";
		  this.Size = new System.Drawing.Size(455, 376);
		  this.tableLayoutPanel1.ResumeLayout(false);
		  this.tableLayoutPanel1.PerformLayout();
		  this.tableLayoutPanel3.ResumeLayout(false);
		  this.tableLayoutPanel3.PerformLayout();
		  this.ResumeLayout(false);
	  }
	}
}
