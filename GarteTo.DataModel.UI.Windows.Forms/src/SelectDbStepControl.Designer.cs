namespace GarteTo.DataModel.UI.Windows.Forms
{
    internal sealed partial class SelectDbStepControl
    {
		/// <summary> 
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary> 
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.panelLinq = new System.Windows.Forms.Panel();
			this.panelSnapshot = new System.Windows.Forms.Panel();
			this.panelConnectDB = new System.Windows.Forms.Panel();
			this.connectionRadioButton = new System.Windows.Forms.RadioButton();
			this.snapshotRadioButton = new System.Windows.Forms.RadioButton();
			this.linqToSqlRadioButton = new System.Windows.Forms.RadioButton();
			this.lp = new GarteTo.DataModel.Localization.LocalizationProvider(this.components);
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.AutoSize = true;
			this.tableLayoutPanel2.ColumnCount = 1;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.Controls.Add(this.panelLinq, 0, 5);
			this.tableLayoutPanel2.Controls.Add(this.panelSnapshot, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.panelConnectDB, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.connectionRadioButton, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.snapshotRadioButton, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.linqToSqlRadioButton, 0, 4);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lp.SetLocalization(this.tableLayoutPanel2, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[0]));
			this.tableLayoutPanel2.Location = new System.Drawing.Point(5, 5);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 6;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(456, 394);
			this.tableLayoutPanel2.TabIndex = 0;
			// 
			// panelLinq
			// 
			this.panelLinq.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lp.SetLocalization(this.panelLinq, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[0]));
			this.panelLinq.Location = new System.Drawing.Point(100, 202);
			this.panelLinq.Margin = new System.Windows.Forms.Padding(100, 1, 1, 1);
			this.panelLinq.Name = "panelLinq";
			this.panelLinq.Size = new System.Drawing.Size(355, 191);
			this.panelLinq.TabIndex = 1;
			// 
			// panelSnapshot
			// 
			this.panelSnapshot.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lp.SetLocalization(this.panelSnapshot, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[0]));
			this.panelSnapshot.Location = new System.Drawing.Point(100, 111);
			this.panelSnapshot.Margin = new System.Windows.Forms.Padding(100, 1, 1, 1);
			this.panelSnapshot.Name = "panelSnapshot";
			this.panelSnapshot.Size = new System.Drawing.Size(355, 61);
			this.panelSnapshot.TabIndex = 0;
			// 
			// panelConnectDB
			// 
			this.panelConnectDB.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lp.SetLocalization(this.panelConnectDB, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[0]));
			this.panelConnectDB.Location = new System.Drawing.Point(100, 20);
			this.panelConnectDB.Margin = new System.Windows.Forms.Padding(100, 1, 1, 1);
			this.panelConnectDB.Name = "panelConnectDB";
			this.panelConnectDB.Size = new System.Drawing.Size(355, 61);
			this.panelConnectDB.TabIndex = 0;
			// 
			// connectionRadioButton
			// 
			this.connectionRadioButton.AutoSize = true;
			this.connectionRadioButton.Checked = true;
			this.connectionRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lp.SetLocalization(this.connectionRadioButton, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {
            new GarteTo.DataModel.Localization.LocalizationBind("DataModel.UI.Windows.Forms.SelectDBStepControl", "connectionRadioButtonText", "Text", "Use database connection")}));
			this.connectionRadioButton.Location = new System.Drawing.Point(10, 1);
			this.connectionRadioButton.Margin = new System.Windows.Forms.Padding(10, 1, 1, 1);
			this.connectionRadioButton.Name = "connectionRadioButton";
			this.connectionRadioButton.Size = new System.Drawing.Size(147, 17);
			this.connectionRadioButton.TabIndex = 0;
			this.connectionRadioButton.TabStop = true;
			this.connectionRadioButton.Text = "Use database connection";
			this.connectionRadioButton.UseVisualStyleBackColor = true;
			this.connectionRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// snapshotRadioButton
			// 
			this.snapshotRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.snapshotRadioButton.AutoSize = true;
			this.snapshotRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lp.SetLocalization(this.snapshotRadioButton, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {
            new GarteTo.DataModel.Localization.LocalizationBind("DataModel.UI.Windows.Forms.SelectDBStepControl", "snapshotRadioButtonText", "Text", "Upload database snapshot from file")}));
			this.snapshotRadioButton.Location = new System.Drawing.Point(10, 92);
			this.snapshotRadioButton.Margin = new System.Windows.Forms.Padding(10, 10, 1, 1);
			this.snapshotRadioButton.Name = "snapshotRadioButton";
			this.snapshotRadioButton.Size = new System.Drawing.Size(191, 17);
			this.snapshotRadioButton.TabIndex = 1;
			this.snapshotRadioButton.Text = "Upload database snapshot from file";
			this.snapshotRadioButton.UseVisualStyleBackColor = true;
			this.snapshotRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// linqToSqlRadioButton
			// 
			this.linqToSqlRadioButton.AutoSize = true;
			this.linqToSqlRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lp.SetLocalization(this.linqToSqlRadioButton, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {
            new GarteTo.DataModel.Localization.LocalizationBind("DataModel.UI.Windows.Forms.SelectDBStepControl", "linqToSqlRadioButton", "Text", "Linq To Sql Model")}));
			this.linqToSqlRadioButton.Location = new System.Drawing.Point(10, 183);
			this.linqToSqlRadioButton.Margin = new System.Windows.Forms.Padding(10, 10, 1, 1);
			this.linqToSqlRadioButton.Name = "linqToSqlRadioButton";
			this.linqToSqlRadioButton.Size = new System.Drawing.Size(111, 17);
			this.linqToSqlRadioButton.TabIndex = 2;
			this.linqToSqlRadioButton.TabStop = true;
			this.linqToSqlRadioButton.Text = "Linq To Sql Model";
			this.linqToSqlRadioButton.UseVisualStyleBackColor = true;
			this.linqToSqlRadioButton.Visible = false;
			this.linqToSqlRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// lp
			// 
			this.lp.SetLocalization(this.lp, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[0]));
			// 
			// SelectDbStepControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel2);
			this.lp.SetLocalization(this, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[0]));
			this.Name = "SelectDbStepControl";
			this.Size = new System.Drawing.Size(466, 404);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion		

		System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		System.Windows.Forms.RadioButton connectionRadioButton;
		System.Windows.Forms.RadioButton snapshotRadioButton;
		System.Windows.Forms.Panel panelLinq;
		GarteTo.DataModel.Localization.LocalizationProvider lp;
		System.Windows.Forms.RadioButton linqToSqlRadioButton;
		System.Windows.Forms.Panel panelSnapshot;
		System.Windows.Forms.Panel panelConnectDB;
	}
}
