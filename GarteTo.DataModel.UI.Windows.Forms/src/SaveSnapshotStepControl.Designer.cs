using GarteTo.DataModel.Localization;

namespace GarteTo.DataModel.UI.Windows.Forms
{
	partial class SaveSnapshotStepControl
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.browseButton = new System.Windows.Forms.Button();
			this.snapshotFileTextBox = new System.Windows.Forms.TextBox();
			this.lp = new GarteTo.DataModel.Localization.LocalizationProvider(this.components);
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.descriptionLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lp.SetLocalization(this.tableLayoutPanel1, new LocalizationBindCollection(this.lp, new LocalizationBind[0]));
			this.tableLayoutPanel1.Location = new System.Drawing.Point(5, 5);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(372, 186);
			this.tableLayoutPanel1.TabIndex = 1;
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.descriptionLabel.AutoSize = true;
			this.lp.SetLocalization(this.descriptionLabel, new LocalizationBindCollection(this.lp, new LocalizationBind[] {
				new LocalizationBind("DataModel.UI.Windows.Forms.SaveSnapshotStepControl", "descriptionLabelText", "Text", "File database snapshot will be saved to")}));
			this.descriptionLabel.Location = new System.Drawing.Point(3, 3);
			this.descriptionLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
			this.descriptionLabel.Name = "descriptionLabel";
			this.descriptionLabel.Size = new System.Drawing.Size(192, 13);
			this.descriptionLabel.TabIndex = 0;
			this.descriptionLabel.Text = "File database snapshot will be saved to";
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.browseButton, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.snapshotFileTextBox, 0, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lp.SetLocalization(this.tableLayoutPanel2, new LocalizationBindCollection(this.lp, new LocalizationBind[0]));
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 29);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(366, 26);
			this.tableLayoutPanel2.TabIndex = 1;
			// 
			// browseButton
			// 
			this.browseButton.AutoSize = true;
			this.lp.SetLocalization(this.browseButton, new LocalizationBindCollection(this.lp, new LocalizationBind[0]));
			this.browseButton.Location = new System.Drawing.Point(334, 3);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size(29, 20);
			this.browseButton.TabIndex = 0;
			this.browseButton.Text = "...";
			this.browseButton.UseVisualStyleBackColor = true;
			// 
			// snapshotFileTextBox
			// 
			this.snapshotFileTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lp.SetLocalization(this.snapshotFileTextBox, new LocalizationBindCollection(this.lp, new LocalizationBind[0]));
			this.snapshotFileTextBox.Location = new System.Drawing.Point(3, 3);
			this.snapshotFileTextBox.Name = "snapshotFileTextBox";
			this.snapshotFileTextBox.Size = new System.Drawing.Size(325, 20);
			this.snapshotFileTextBox.TabIndex = 1;
			// 
			// lp
			// 
			this.lp.SetLocalization(this.lp, new LocalizationBindCollection(this.lp, new LocalizationBind[0]));
			// 
			// SaveSnapshotStepControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.lp.SetLocalization(this, new LocalizationBindCollection(this.lp, new LocalizationBind[0]));
			this.Name = "SaveSnapshotStepControl";
			this.Size = new System.Drawing.Size(382, 196);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.TextBox snapshotFileTextBox;
		private GarteTo.DataModel.Localization.LocalizationProvider lp;
	}
}
