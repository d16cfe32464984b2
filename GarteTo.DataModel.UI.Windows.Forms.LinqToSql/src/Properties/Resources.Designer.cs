namespace GarteTo.DataModel.UI.Windows.Forms.Properties {
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The plug-in's images, read from Properties/Resources.resx.
    /// </summary>
    internal static class Resources {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("GarteTo.DataModel.UI.Windows.Forms.LinqToSql.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap arrow_refresh { get { return (Bitmap)resourceManager.GetObject("arrow_refresh"); } }
        internal static Bitmap EditTableHS { get { return (Bitmap)resourceManager.GetObject("EditTableHS"); } }
        internal static Bitmap DeleteHS { get { return (Bitmap)resourceManager.GetObject("DeleteHS"); } }
    }
}
