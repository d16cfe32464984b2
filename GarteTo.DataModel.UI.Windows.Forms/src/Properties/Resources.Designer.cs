namespace GarteTo.DataModel.UI.Windows.Forms.Properties {
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The library's images, read from Properties/Resources.resx.
    /// </summary>
    internal static class Resources {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("GarteTo.DataModel.UI.Windows.Forms.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap Different { get { return (Bitmap)resourceManager.GetObject("Different"); } }
        internal static Bitmap Identical { get { return (Bitmap)resourceManager.GetObject("Identical"); } }
        internal static Bitmap SourceOnly { get { return (Bitmap)resourceManager.GetObject("SourceOnly"); } }
        internal static Bitmap TargetOnly { get { return (Bitmap)resourceManager.GetObject("TargetOnly"); } }
        internal static Bitmap None { get { return (Bitmap)resourceManager.GetObject("None"); } }
        internal static Icon Expanded { get { return (Icon)resourceManager.GetObject("Expanded"); } }
        internal static Icon Collapsed { get { return (Icon)resourceManager.GetObject("Collapsed"); } }
    }
}
