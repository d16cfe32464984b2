using System.Windows.Forms;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    /// <summary>
    /// Provides the requested operation while databases are being loaded.
    /// </summary>
    internal enum ProgressKind
    {
        /// <summary>
        /// Values are explicit, so reordering members keeps the stored and compared numbers
        /// unchanged.
        /// </summary>
        ReverseSource = 0,
        ReverseTarget = 1,
        ReverseSourceAndTarget = 2,
        UpdateTarget = 3
    }
}
