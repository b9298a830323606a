// Stand-in for the Windows Script Host's shortcut object (the COM library IWshRuntimeLibrary),
// which these machines lack. Save() writes the shortcut as plain text, one Name=value line a
// property, at the path given to CreateShortcut.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Description { get; set; }
        string WorkingDirectory { get; set; }
        string Hotkey { get; set; }
        string IconLocation { get; set; }
        string Arguments { get; set; }
        void Save();
    }

    public class WshShellClass
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    class WshShortcut : IWshShortcut
    {
        readonly string fullName;

        public WshShortcut(string PathLink)
        {
            fullName = PathLink;
        }

        public string TargetPath { get; set; }
        public string Description { get; set; }
        public string WorkingDirectory { get; set; }
        public string Hotkey { get; set; }
        public string IconLocation { get; set; }
        public string Arguments { get; set; }

        public void Save()
        {
            File.WriteAllLines(fullName, new string[] {
                "TargetPath=" + TargetPath,
                "Description=" + Description,
                "WorkingDirectory=" + WorkingDirectory,
                "Hotkey=" + Hotkey,
                "IconLocation=" + IconLocation,
                "Arguments=" + Arguments });
        }
    }
}
