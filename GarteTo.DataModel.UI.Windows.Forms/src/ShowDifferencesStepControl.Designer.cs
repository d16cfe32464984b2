namespace GarteTo.DataModel.UI.Windows.Forms
{
    partial class ShowDifferencesStepControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowDifferencesStepControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.identicalLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.differentLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.sourceOnlyLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.targetOnlyLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.objectsDataGridView = new System.Windows.Forms.DataGridView();
            this.gridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.scriptsText = new QWhale.Editor.SyntaxEdit(this.components);
            this.mssqlParser = new QWhale.Syntax.Parsers.MSSQLParser();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.identicalToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.differentToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.deleteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.objectsDataGridView)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.statusStrip, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.toolStrip, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(5, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(804, 698);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.identicalLabel,
            this.differentLabel,
            this.sourceOnlyLabel,
            this.targetOnlyLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 676);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(804, 22);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip1";
            // 
            // identicalLabel
            // 
            this.identicalLabel.Name = "identicalLabel";
            this.identicalLabel.Size = new System.Drawing.Size(13, 17);
            this.identicalLabel.Text = "0";
            // 
            // differentLabel
            // 
            this.differentLabel.Name = "differentLabel";
            this.differentLabel.Size = new System.Drawing.Size(13, 17);
            this.differentLabel.Text = "0";
            // 
            // sourceOnlyLabel
            // 
            this.sourceOnlyLabel.Name = "sourceOnlyLabel";
            this.sourceOnlyLabel.Size = new System.Drawing.Size(13, 17);
            this.sourceOnlyLabel.Text = "0";
            // 
            // targetOnlyLabel
            // 
            this.targetOnlyLabel.Name = "targetOnlyLabel";
            this.targetOnlyLabel.Size = new System.Drawing.Size(13, 17);
            this.targetOnlyLabel.Text = "0";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 28);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.objectsDataGridView);
            this.splitContainer1.Panel1MinSize = 100;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.scriptsText);
            this.splitContainer1.Panel2MinSize = 100;
            this.splitContainer1.Size = new System.Drawing.Size(798, 645);
            this.splitContainer1.SplitterDistance = 469;
            this.splitContainer1.TabIndex = 4;
            // 
            // objectsDataGridView
            // 
            this.objectsDataGridView.AllowUserToAddRows = false;
            this.objectsDataGridView.AllowUserToDeleteRows = false;
            this.objectsDataGridView.AllowUserToResizeRows = false;
            this.objectsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.objectsDataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.objectsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.objectsDataGridView.ContextMenuStrip = this.gridContextMenu;
            this.objectsDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectsDataGridView.Location = new System.Drawing.Point(0, 0);
            this.objectsDataGridView.MultiSelect = false;
            this.objectsDataGridView.Name = "objectsDataGridView";
            this.objectsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.objectsDataGridView.Size = new System.Drawing.Size(798, 469);
            this.objectsDataGridView.TabIndex = 1;
            // 
            // gridContextMenu
            // 
            this.gridContextMenu.Name = "gridContextMenu";
            this.gridContextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // scriptsText
            // 
            this.scriptsText.BackColor = System.Drawing.SystemColors.Window;
            this.scriptsText.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.scriptsText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scriptsText.Font = new System.Drawing.Font("Courier New", 10F);
            this.scriptsText.Lexer = this.mssqlParser;
            this.scriptsText.Location = new System.Drawing.Point(0, 0);
            this.scriptsText.Name = "scriptsText";
            this.scriptsText.Readonly = true;
            this.scriptsText.Size = new System.Drawing.Size(798, 172);
            this.scriptsText.SyntaxErrorsHints = false;
            this.scriptsText.TabIndex = 0;
            this.scriptsText.Text = "";
            this.scriptsText.WordWrap = true;
            // 
            // mssqlParser
            // 
            this.mssqlParser.CodeCompletionChars = new char[] {
        '.'};
            this.mssqlParser.DefaultState = 0;
            this.mssqlParser.Options = ((QWhale.Syntax.SyntaxOptions)((QWhale.Syntax.SyntaxOptions.Outline | QWhale.Syntax.SyntaxOptions.SmartIndent | QWhale.Syntax.SyntaxOptions.CodeCompletion)));
            this.mssqlParser.XmlScheme = resources.GetString("mssqlParser.XmlScheme");
            // 
            // toolStrip
            // 
            this.toolStrip.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.identicalToolStripButton,
            this.differentToolStripButton,
            this.newToolStripButton,
            this.deleteToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(804, 25);
            this.toolStrip.TabIndex = 5;
            this.toolStrip.Text = "toolStrip1";
            // 
            // identicalToolStripButton
            // 
            this.identicalToolStripButton.Checked = true;
            this.identicalToolStripButton.CheckOnClick = true;
            this.identicalToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.identicalToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.identicalToolStripButton.Image = global::GarteTo.DataModel.UI.Windows.Forms.Properties.Resources.Identical;
            this.identicalToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.identicalToolStripButton.Name = "identicalToolStripButton";
            this.identicalToolStripButton.Size = new System.Drawing.Size(23, 22);
            // 
            // differentToolStripButton
            // 
            this.differentToolStripButton.Checked = true;
            this.differentToolStripButton.CheckOnClick = true;
            this.differentToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.differentToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.differentToolStripButton.Image = global::GarteTo.DataModel.UI.Windows.Forms.Properties.Resources.Different;
            this.differentToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.differentToolStripButton.Name = "differentToolStripButton";
            this.differentToolStripButton.Size = new System.Drawing.Size(23, 22);
            // 
            // newToolStripButton
            // 
            this.newToolStripButton.Checked = true;
            this.newToolStripButton.CheckOnClick = true;
            this.newToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newToolStripButton.Image = global::GarteTo.DataModel.UI.Windows.Forms.Properties.Resources.SourceOnly;
            this.newToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newToolStripButton.Name = "newToolStripButton";
            this.newToolStripButton.Size = new System.Drawing.Size(23, 22);
            // 
            // deleteToolStripButton
            // 
            this.deleteToolStripButton.Checked = true;
            this.deleteToolStripButton.CheckOnClick = true;
            this.deleteToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.deleteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteToolStripButton.Image = global::GarteTo.DataModel.UI.Windows.Forms.Properties.Resources.TargetOnly;
            this.deleteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteToolStripButton.Name = "deleteToolStripButton";
            this.deleteToolStripButton.Size = new System.Drawing.Size(23, 22);
            // 
            // ShowDifferencesStepControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ShowDifferencesStepControl";
            this.Size = new System.Drawing.Size(814, 708);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.objectsDataGridView)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.DataGridView objectsDataGridView;
        private System.Windows.Forms.ContextMenuStrip gridContextMenu;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel identicalLabel;
        private System.Windows.Forms.ToolStripStatusLabel differentLabel;
        private System.Windows.Forms.ToolStripStatusLabel sourceOnlyLabel;
        private System.Windows.Forms.ToolStripStatusLabel targetOnlyLabel;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private QWhale.Editor.SyntaxEdit scriptsText;
        private QWhale.Syntax.Parsers.MSSQLParser mssqlParser;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton identicalToolStripButton;
        private System.Windows.Forms.ToolStripButton differentToolStripButton;
        private System.Windows.Forms.ToolStripButton newToolStripButton;
        private System.Windows.Forms.ToolStripButton deleteToolStripButton;
    }
}
