using System;
using System.Windows.Forms;

namespace ShortcutHelp
{
    static class Program
    {
        [STAThread]
        static void Main(string[] arg)
        {
			// "r" as the first argument removes the shortcut; anything else creates it and
			// requires a second argument.
			bool b = arg[0] =="r";
            ShortcutHelp shortcutH = new ShortcutHelp();
			if (b)
			{
				shortcutH.RemoveShortcut();
			}
			else
			{
				shortcutH.CreateShortcut(arg[1]);
			}
		}
    }
}
