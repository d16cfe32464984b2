using System;
using System.Windows.Forms;
using GarteTo.DataModel.UI.Windows.Forms;

namespace WizardHost
{
    /// <summary>Example host: a form whose only content is the wizard.</summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Optional: the localization folder and file name.
            if (args.Length == 2)
                WizardControl.SetLocalization(args[0], args[1]);
            Form form = new Form { Text = "Database structure wizard", Width = 820, Height = 640 };
            form.Controls.Add(new WizardControl { Dock = DockStyle.Fill });
            Application.Run(form);
        }
    }
}
