// Stand-in for the Windows Script Host COM library IWshRuntimeLibrary (no COM here):
// WshShellClass.CreateShortcut and IWshShortcut, whose Save writes the shortcut file
// as plain "Field=value" lines.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string Description { get; set; }
        string WorkingDirectory { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshShellClass
    {
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }

        private sealed class WshShortcut : IWshShortcut
        {
            private readonly string fullName;

            internal WshShortcut(string fullName)
            {
                this.fullName = fullName;
            }

            public string TargetPath { get; set; }
            public string Arguments { get; set; }
            public string Description { get; set; }
            public string WorkingDirectory { get; set; }
            public string IconLocation { get; set; }

            // Fails as a file write does when the folder is missing.
            public void Save()
            {
                File.WriteAllLines(this.fullName, new string[]
                {
                    "TargetPath=" + this.TargetPath,
                    "Arguments=" + this.Arguments,
                    "Description=" + this.Description,
                    "WorkingDirectory=" + this.WorkingDirectory,
                    "IconLocation=" + this.IconLocation
                });
            }
        }
    }
}
