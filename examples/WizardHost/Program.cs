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
            Form form = new Form { Text = "Database structure wizard", Width = 820, Height = 640 };
            form.Controls.Add(new WizardControl { Dock = DockStyle.Fill });
            Application.Run(form);
        }
    }
}
