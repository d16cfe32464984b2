/*
 * Tests that ShortcutHelp creates a documentation shortcut in the product's Programs folder and
 * removes it again. Registry values first point the user and common Programs folders and the MSDN
 * 9.0 install directory at folders under a fresh temporary root, where an empty dexplore.exe is
 * placed. The written Documentation.lnk is then read as text, and its target, help argument and
 * icon are checked.
 */
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class ShortcutHelpTests
    {
        [Fact]
        public void CreatesAndRemovesTheHelpShortcut()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string product = Path.Combine(root, "Programs", "Alvolia Software", "SQL Schema Sync API");
            Directory.CreateDirectory(product);
            Directory.CreateDirectory(Path.Combine(root, "MSDN"));
            File.WriteAllText(Path.Combine(root, "MSDN", "dexplore.exe"), string.Empty);
            const string shellFolders = @"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\Shell Folders";
            Registry.SetValue(@"HKEY_CURRENT_USER\" + shellFolders, "Programs", Path.Combine(root, "Programs"));
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + shellFolders, "Common Programs", Path.Combine(root, "Common"));
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\MSDN\9.0", "InstallDir", Path.Combine(root, "MSDN") + "/");

            var helper = new ShortcutHelp.ShortcutHelp();
            helper.CreateShortcut("/icons");
            string link = Path.Combine(product, "Documentation.lnk");
            string text = File.ReadAllText(link);
            Assert.Contains("TargetPath=" + Path.Combine(root, "MSDN", "dexplore.exe"), text);
            Assert.Contains("/helpcol ms-help://", text);
            // The expected icon path keeps the argument's forward slash directly in front of a
            // backslash path.
            Assert.Contains(@"IconLocation=/icons/Images\Help.Ico", text);

            helper.RemoveShortcut();
            Assert.False(File.Exists(link));
        }
    }
}
