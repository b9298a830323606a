using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using IWshRuntimeLibrary;

namespace Resource
{
    /// <summary>
    /// Registry, WMI and file helpers. Most of them swallow exceptions and return "" or "false"
    /// instead of throwing.
    /// </summary>
    class CommonFunctions
    {
        /// <summary>
        /// Gets debug value from registry.
        /// </summary>
        /// <returns>String true or false</returns>
        public String DetectDebug()
        {
            try
            {
                // If the key is missing, OpenSubKey returns null and GetValue throws. The catch
                // turns that into "false". A non-string value also throws on the cast and gives
                // "false".
                String debug = (String)Registry.LocalMachine.OpenSubKey(@"Software\" + set64BitPath() + @"MellaDor\HPActiveSupport\\HPHCTest").GetValue("Debug");
                if (debug == null)
                    return "false";
                else
                    return debug;
            }
            catch
            {
                return "false";
            }
        }

        /// <summary>
        /// This function creates shortcut links on the target machine
        /// </summary>
        public void createShortCutFile(WshShellClass WshShell, string strLink, string strDesc, string strExe, string strDir, string strHotKey, string strIcon, string strArgs)
        {
            try
            {
                // Any failure while building or saving the link is swallowed, so callers cannot
                // tell whether the shortcut exists.
                IWshShortcut s = (IWshShortcut)WshShell.CreateShortcut(strLink);

                //Full path to the target executable
                s.TargetPath = strExe;

                //Link description in the properties
                s.Description = strDesc;

                //Working directory
                s.WorkingDirectory = strDir;

                //Hotkey
                s.Hotkey = strHotKey;

                //Path to the icon file
                s.IconLocation = strIcon;

                //Arguements to path when called from shortcut
                s.Arguments = strArgs;

                //Save the link
                s.Save();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copy the File into the output folder. This function is responsible for copying the file from the resource section of this assembly into the OutputPath(parameter) folder.
        /// </summary>
        public void copyFileToResourceDir(string OutputPath, string FileName)
        {
            //Declare the output file name
            string OutputName = OutputPath + "\\HPThermalAssistant.dll";

            // The FileName parameter only selects the embedded resource, named "Resource." plus
            // FileName. The output name is always HPThermalAssistant.dll.
            try
            {
                //Declare a new Assembly
                Assembly assembly = Assembly.GetExecutingAssembly();

                //Byte array to hold the resource data
                byte[] ByteArray = new byte[0];

                //Get the stream of data for the "assembly"
                using (Stream FileStreamReader = assembly.GetManifestResourceStream("Resource." + FileName))
                {
                    // A missing resource gives a null stream, so the Length access throws here.
                    // The catch then skips writing any file.
                    ByteArray = new byte[FileStreamReader.Length];
                    // The result of a single Read is not checked. This relies on the manifest
                    // stream returning the whole resource in one call.
                    FileStreamReader.Read(ByteArray, 0, ByteArray.Length);
                    FileStreamReader.Close();
                    FileStreamReader.Dispose();
                }

                //Create a local file 
                using (Stream outFile = File.Create(OutputName))
                {
                    // File.Create overwrites any existing flag file.
                    outFile.Write(ByteArray, 0, ByteArray.Length);
                    outFile.Close();
                    outFile.Dispose();
                }

                //Pause till file is written
                do
                {
                } while (!File.Exists(OutputName));
            }
            catch { }
        }

        /// <summary>
        /// Returns the system partition start up path
        /// </summary>
        public string getStartUpPath()
        {
            try
            {
                //Get the registry for the Common programs folder on the all users start up section
                using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders"))
                {
                    //Get the path
                    return (String)regkey.GetValue("Common Programs");
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the HPSA install path from registry.
        /// </summary>
        public string getHPSAPath()
        {
            //Get the install path of HPSA
            try
            {
                // A missing key or value gives "" through the catch.
                using (RegistryKey hpsaPath = Registry.LocalMachine.OpenSubKey(@"Software\" + set64BitPath() + @"MellaDor\HPActiveSupport"))
                {
                    return (String)hpsaPath.GetValue("Path");
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the system id
        /// </summary>
        public string ReturnWMISYSID()
        {
            // Returns the Product of the first base board that has one. "" means WMI failed or
            // returned no such board.
            try
            {
                String baseBoardName;
                //Get the motherboard.

                //Create a query on the Win32_BaseBoard class
                ObjectQuery objBaseBoardQuery = new ObjectQuery("SELECT * FROM Win32_BaseBoard");

                //Create a searcher based on the above query
                using (ManagementObjectSearcher objBaseBoardSearcher = new ManagementObjectSearcher(objBaseBoardQuery))
                //Get the collection of base boards
                using (ManagementObjectCollection objBaseBoardCollection = objBaseBoardSearcher.Get())
                {
                    //Walk the collection to get the required information
                    foreach (ManagementObject mo in objBaseBoardCollection)
                    {
                        using (mo)
                        {
                            //Get motherboard
                            baseBoardName = mo["Product"].ToString();
                            // A board with an empty Product is skipped for the next one. A null
                            // Product throws at ToString and yields "".
                            if (baseBoardName != "" && baseBoardName != null)
                            {
                                return baseBoardName;
                            }
                        }
                    }
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns a string depending on the system type 32-bits or 64- bits. Needed to know the registry path.
        /// </summary>
        /// <returns>String</returns>
        public String set64BitPath()
        {
            // The result is inserted between "Software\" and the vendor key, for example
            // "Software\Wow6432Node\MellaDor\...", so it must end with a backslash or be empty.
            string environmentPath = "";
            try
            {
                //Check if 64bit machine. If its a 64- bit machine set the string to Wow6432Node.
                if (is64BitSystem())
                {
                    environmentPath = @"Wow6432Node\";
                }

                return environmentPath;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Determines if the system is 64-bit
        /// </summary>
        /// <returns>Bool</returns>
        public bool is64BitSystem()
        {
            // The operating system's architecture, whatever the process's own.
            if (Environment.Is64BitOperatingSystem)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
