/*
 * A first argument of "r" removes the help shortcut; anything else creates it, reading the icons
 * folder from the second argument.
 */
using System;
using System.Windows.Forms;

namespace ShortcutHelp
{
    static class Program
    {
        [STAThread]
        static void Main(string[] arg)
        {
            ShortcutHelp shortcutHelp = new ShortcutHelp();
			if (arg[0] == "r")
			{
				shortcutHelp.RemoveShortcut();
			}
			else
			{
				shortcutHelp.CreateShortcut(arg[1]);
			}
		}
    }
}
