/*
 * Declares four pairings of file and connection used by a parameter-preparation mode, and a
 * progress delegate.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using GarteTo.DataModel.MsSql;
using System.Resources;
using System.Xml.XPath;
using System.ComponentModel.Design;

namespace GarteTo.DataModel.UI.Windows.Forms
{
    internal enum PrepareParametersMode
    {
        FileFile,
        FileConnection,
        ConnectionConnection,
        ConnectionFile
    }

    /// <summary>
    /// Unlike ReverseProgress, returns no Database; it only reports through the given IProgress.
    /// </summary>
    internal delegate void UpdateProgress(IProgress reverseProgress);
}
