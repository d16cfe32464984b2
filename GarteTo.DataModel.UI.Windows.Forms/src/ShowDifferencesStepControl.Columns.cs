using System;
using System.Windows.Forms;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    internal sealed partial class ShowDifferencesStepControl
    {
        /// <summary>
        /// Under Mono the grid drops its generated columns when it gets its window, so they are
        /// generated and laid out again once the step is loaded; the status image gets an image column there.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.objectsDataGridView.Columns.Count > 0)
                return;

            this.objectsDataGridView.AutoGenerateColumns = true;
            this.objectsDataGridView.DataSource = null;
            this.objectsDataGridView.DataSource = this.objectsBinding;
            int index = this.objectsDataGridView.Columns["StatusImage"].Index;
            this.objectsDataGridView.Columns.RemoveAt(index);
            this.objectsDataGridView.Columns.Insert(index, new DataGridViewImageColumn { Name = "StatusImage", DataPropertyName = "StatusImage" });
            this.InitializeColumns();
        }
    }
}
