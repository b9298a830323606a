using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// A machine of its own for one run of Resource.exe: a registry folder, a DMI folder with the
    /// board's name, ProgramData, the Start menu's Common Programs folder and the app's folder.
    /// </summary>
    class ResourceMachine : IDisposable
    {
        public readonly string root = Path.Combine(Path.GetTempPath(), "resource-" + Guid.NewGuid().ToString("N"));
        public string appPath { get { return root + "/app/"; } }
        public string resourceDir { get { return appPath + "Resources/HPThermalAssistant/"; } }
        public string linkDir { get { return root + "/programs/IXVEVO/"; } }
        public string link { get { return linkDir + "IXVEVO Thermal Assistant.lnk"; } }
        public string flagFile { get { return resourceDir + "HPThermalAssistant.dll"; } }

        public ResourceMachine(string board)
        {
            Directory.CreateDirectory(root + "/dmi");
            File.WriteAllText(root + "/dmi/board_name", board + "\n");
            Directory.CreateDirectory(resourceDir);
            File.WriteAllText(resourceDir + "HPThermalAssistant.exe", "");
            Directory.CreateDirectory(root + "/programs");

            // The registry values, set as the README sets them (a 64-bit system's keys).
            File.WriteAllText(root + "/registry.cs",
                "Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\Software\\Wow6432Node\\MellaDor\\HPActiveSupport\", \"Path\", \"" + appPath + "\");\n" +
                "Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders\", \"Common Programs\", \"" + root + "/programs\");\n");
            if (start("csharp", root + "/registry.cs") != 0)
                throw new InvalidOperationException("csharp could not set the registry values");
        }

        /// <summary>
        /// Runs Resource.exe under Mono with the given arguments and returns its exit code.
        /// </summary>
        public int run(string arguments = "")
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resource.exe");
            return start("mono", "\"" + exe + "\" " + arguments);
        }

        int start(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = root + "/registry";
            info.EnvironmentVariables["DMI_ID_DIR"] = root + "/dmi";
            info.EnvironmentVariables["ProgramData"] = root + "/programdata";
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Close();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        public void Dispose()
        {
            try { Directory.Delete(root, true); } catch { }
        }
    }
}
