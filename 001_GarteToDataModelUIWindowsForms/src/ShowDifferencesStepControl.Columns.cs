using System;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    internal sealed partial class ShowDifferencesStepControl
    {
        /// <summary>
        /// Under Mono the grid drops its generated columns when it gets its window, so they are
        /// generated and laid out again once the step is loaded.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.objectsDataGridView.Columns.Count > 0)
                return;

            this.objectsDataGridView.AutoGenerateColumns = true;
            this.objectsDataGridView.DataSource = null;
            this.objectsDataGridView.DataSource = this.objectsBinding;
            this.InitializeColumns();
        }
    }
}
