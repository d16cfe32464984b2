namespace GarteTo.DataModel.UI.Windows.Forms
{
    partial class ShowScriptsStepControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowScriptsStepControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.saveScriptsButton = new System.Windows.Forms.Button();
            this.scriptsText = new QWhale.Editor.SyntaxEdit(this.components);
            this.mssqlParser = new QWhale.Syntax.Parsers.MSSQLParser();
            this.lp = new GarteTo.DataModel.Localization.LocalizationProvider(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.scriptsText, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lp.SetLocalization(this.tableLayoutPanel1, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[0]));
            this.tableLayoutPanel1.Location = new System.Drawing.Point(5, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(685, 570);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.saveScriptsButton, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.lp.SetLocalization(this.tableLayoutPanel2, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[0]));
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 536);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(679, 31);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // saveScriptsButton
            // 
            this.saveScriptsButton.AutoSize = true;
            this.saveScriptsButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lp.SetLocalization(this.saveScriptsButton, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[] {
            new GarteTo.DataModel.Localization.LocalizationBind("DataModel.UI.Windows.Forms.ShowScriptsStepControl", "saveScriptsButtonText", "Text", "Save script")}));
            this.saveScriptsButton.Location = new System.Drawing.Point(3, 3);
            this.saveScriptsButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.saveScriptsButton.Name = "saveScriptsButton";
            this.saveScriptsButton.Size = new System.Drawing.Size(116, 23);
            this.saveScriptsButton.TabIndex = 0;
            this.saveScriptsButton.Text = "Save script...";
            this.saveScriptsButton.UseVisualStyleBackColor = true;
            // 
            // scriptsText
            // 
            this.scriptsText.BackColor = System.Drawing.SystemColors.Window;
            this.scriptsText.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.scriptsText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scriptsText.Font = new System.Drawing.Font("Courier New", 10F);
            this.lp.SetLocalization(this.scriptsText, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[0]));
            this.scriptsText.Location = new System.Drawing.Point(3, 3);
            this.scriptsText.Name = "scriptsText";
            this.scriptsText.Readonly = true;
            this.scriptsText.Size = new System.Drawing.Size(679, 527);
            this.scriptsText.TabIndex = 3;
            this.scriptsText.Text = "";
            this.scriptsText.WordWrap = true;
            // 
            // mssqlParser
            // 
            this.mssqlParser.CodeCompletionChars = new char[] {
        '.'};
            this.mssqlParser.DefaultState = 0;
            this.lp.SetLocalization(this.mssqlParser, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[0]));
            this.mssqlParser.Options = ((QWhale.Syntax.SyntaxOptions)(((QWhale.Syntax.SyntaxOptions.Highlight | QWhale.Syntax.SyntaxOptions.Folding) 
            | QWhale.Syntax.SyntaxOptions.CodeCompletion)));
            this.mssqlParser.XmlScheme = resources.GetString("mssqlParser.XmlScheme");
            // 
            // lp
            // 
            this.lp.SetLocalization(this.lp, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[0]));
            // 
            // ShowScriptsStepControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.lp.SetLocalization(this, new GarteTo.DataModel.Localization.LocalizationBindCollection(this.lp, new GarteTo.DataModel.Localization.LocalizationBind[0]));
            this.Name = "ShowScriptsStepControl";
            this.Size = new System.Drawing.Size(695, 580);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button saveScriptsButton;
        private QWhale.Editor.SyntaxEdit scriptsText;
        private QWhale.Syntax.Parsers.MSSQLParser mssqlParser;
        private GarteTo.DataModel.Localization.LocalizationProvider lp;
    }

}
