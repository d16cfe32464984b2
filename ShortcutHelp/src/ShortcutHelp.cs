/*
 * Creates or deletes a Documentation.lnk shortcut in a Start Menu Programs subfolder built from
 * AlvoliaFolder and MyFolder. The per-user Programs folder is used when that subfolder already
 * exists there; otherwise the all-users folder is used. The shortcut targets dexplore.exe, located
 * through the MSDN 9.0 registry key with a fallback to 8.0. Errors are shown in message boxes
 * rather than thrown.
 */
using System;
using System.IO;
using IWshRuntimeLibrary;
using Microsoft.Win32;
using System.Windows.Forms;

namespace ShortcutHelp
{
    internal class ShortcutHelp
    {
        /// <summary>
        /// Each name starts with a backslash because paths are joined by string concatenation, not
        /// Path.Combine.
        /// </summary>
        private const string MyFolder = "\\SQL Schema Sync API";
        private const string AlvoliaFolder = "\\Alvolia Software";
        private const string DocLnk = "\\Documentation.lnk";

        private enum User
        {
            AllUser = 0,
            CurentUser = 1
        }

        /// <summary>
        /// Reads the Programs folder from the Explorer Shell Folders key, using HKLM "Common
        /// Programs" for AllUser and HKCU "Programs" for CurentUser.
        /// </summary>
        private string DirectoryPath(User user)
        {
            const string subKeyPath =
                @"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\Shell Folders";
            switch (user)
            {
                case User.AllUser:
                {
                    using (RegistryKey subKey =
                        Registry.LocalMachine.OpenSubKey(subKeyPath))
                    {
                        return (string) subKey.GetValue("Common Programs");
                    }
                }
                case User.CurentUser:
                {
                    using (RegistryKey subKey =
                        Registry.CurrentUser.OpenSubKey(subKeyPath))
                    {
                        return (string) subKey.GetValue("Programs");
                    }
                }
                default:
                {
                    throw new Exception("Default");
                }
            }
        }

        /// <summary>
        /// Both create and remove use this test, so both act on the same location.
        /// </summary>
        private bool IsCurrentUser()
        {
            return Directory.Exists(DirectoryPath(User.CurentUser) + AlvoliaFolder + MyFolder);
        }

        /// <summary>
        /// The 9.0 InstallDir is preferred; a missing key or an empty value falls back to 8.0.
        /// InstallDir is concatenated directly with the exe name, so it must end with a separator.
        /// </summary>
        private string GetDExplorerPath()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\MSDN\9.0", true))
            {
                if (key != null)
                {
				    string path = (string) key.GetValue("InstallDir");
                    if (string.IsNullOrEmpty(path)) return GetDExplorer8();
					return path + "dexplore.exe";
                }
                return GetDExplorer8();
            }           
        }

		/// <summary>
		/// Returns an empty string when the 8.0 key is absent, and CreateShortcut's File.Exists
		/// check treats that as not installed.
		/// </summary>
		private static string GetDExplorer8()
		{
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\MSDN\8.0", true))
			{
				if (key != null)
				{
					string path = (string)key.GetValue("InstallDir");
					return path + "dexplore.exe";
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// iconsFolder is the folder holding Images\Help.Ico for the shortcut icon.
		/// </summary>
		internal void CreateShortcut(string iconsFolder)
        {
            try
            {
            	string path;
                if (IsCurrentUser())
                {
                    path = DirectoryPath(User.CurentUser) + AlvoliaFolder + MyFolder;                    
                }
                else
                {
                    path = DirectoryPath(User.AllUser) + AlvoliaFolder + MyFolder;
                }
                string fileName = GetDExplorerPath();
				if (File.Exists(fileName))
                {
					WshShellClass wsh = new WshShellClass();
					IWshShortcut shortcut;

                    // Nothing is written to disk until Save stores the .lnk at path plus DocLnk.
                    shortcut =
						(IWshShortcut)wsh.CreateShortcut(path + DocLnk);
					shortcut.TargetPath = fileName;
					shortcut.Arguments = " /helpcol ms-help://GarteToware.SqlSchemaSync.Help";
					shortcut.Description = "Run help SQL Schema Sync API";
					shortcut.WorkingDirectory = path;
					shortcut.IconLocation = Path.Combine(iconsFolder, @"Images\Help.Ico");
					shortcut.Save();
				}
			    else
					MessageBox.Show(
						"SDK is not installed on your computer, that is why product documentation won't be installed on your computer.\r\n                          Please,view product documentation online: http://www.vendor.example/Product.aspx?lang=en&pid=22&tid=documentation.",
						@"Error");	
			}
			catch (Exception e)
			{
				// Any exception from the path lookup or from saving is shown to the user and then
				// swallowed.
				MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// Deletes only the .lnk file and leaves the MyFolder and AlvoliaFolder directories in
		/// place. If the file does not exist, nothing happens.
		/// </summary>
		internal void RemoveShortcut()
		{
			string path;

			if (IsCurrentUser())
			{
				path = DirectoryPath(User.CurentUser) + AlvoliaFolder;
			}
			else
			{
				path = DirectoryPath(User.AllUser) + AlvoliaFolder;
			}
			if (File.Exists(path + MyFolder + DocLnk))
			{
				try
				{
					File.Delete(path + MyFolder + DocLnk);
				}
				catch( Exception e)
				{
					MessageBox.Show(e.Message, @"Error");
				}
			}
		}
	}
}
