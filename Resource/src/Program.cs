using System;
using System.IO;
using System.Security;
using System.Resources;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using IWshRuntimeLibrary;

namespace Resource
{
    /// <summary>
    /// Entry point for install and uninstall. The process exit code carries the result: 0 for
    /// success, 1603 for any failure or exception.
    /// </summary>
    static class Program
    {
        //Declare a string array to hold the log messages
        static string[] strInstallLog;

        //Boolean to allow debug messages
        static bool boolDebug = false;

        //Declare the directory path for the log file
        static string strInstallLogFilePath = Environment.GetEnvironmentVariable("ProgramData") + @"\MellaDor\IXVEVO Support Framework\Logs\Error\";

        //Declare the install log file
        static string strInstallLogFile = strInstallLogFilePath + "ResourceEXELog.txt";

        //Declare a new instance of class CommonFunctions
        static CommonFunctions cf = new CommonFunctions();

        /// <summary>
        /// Main function. Controls the execution of IXVEVO Thermal Assistant app installation/Uninstallation.
        /// </summary>
        static void Main(string[] args)
        {

            // The log folder is created here even though nothing in this class writes to the log
            // file yet.
            try
            {
                //Declare a variable to hold the result of some operations
                int intResult = 0;

                //Check if the debug directory exists or not. If it does not exist create it.
                if (!Directory.Exists(strInstallLogFilePath))
                { Directory.CreateDirectory(strInstallLogFilePath); }

                //Check if HPTA debug flag is true
                if (cf.DetectDebug().ToLower() == "true")
                {
                    // Debug also bypasses the board model check below, so a debug flag set on any
                    // machine lets the install run.
                    boolDebug = true;
                }

                //Check if args[0] is not null and intialized, if it is intilalized its an uninstallation
                if (args.Length > 0)
                {
                    // Only "/uninstall" is acted on, in any letter case. Any other argument does
                    // nothing, leaves intResult at 0 and exits with 0.
                    if (args[0].ToLower() == "/uninstall")
                    {
                        if (boolDebug)
                        {
                            System.Windows.Forms.MessageBox.Show("Entering Uninstall segment of Main");
                        }

                        //Create a new instance of class HPThermalAssistant
                        HPThermalAssistant hpta = new HPThermalAssistant();

                        //Call function
                        intResult = hpta.uninstallThermalFlag();

                        if (boolDebug)
                        {
                            System.Windows.Forms.MessageBox.Show("Exiting Uninstall segment of Main" + "\n" + "Return code = " + intResult);
                        }
                    }
                }
                else
                {
                    //Check the PC model. This is an additional check only so that no program masqerading as resouce.exe can run on machines that dont match model.
                    if (cf.ReturnWMISYSID() == "158E" || cf.ReturnWMISYSID() == "158F" || boolDebug == true)
                    {
                        // On an unsupported board, intResult stays 0, so the process still exits 0
                        // without installing anything.
                        if (boolDebug)
                        {
                            System.Windows.Forms.MessageBox.Show("Entering Install segment of Main");
                        }

                        //Create a new instance of class HPThermalAssistant
                        HPThermalAssistant hpta = new HPThermalAssistant();

                        //Call function
                        intResult = hpta.installThermalFlag();

                        if (boolDebug)
                        {
                            System.Windows.Forms.MessageBox.Show("Exiting Install segment of Main" + "\n" + "Return code = " + intResult);
                        }
                    }
                }

                //Check if function call is successful. If it is teminate valid/successfully
                if (intResult == 0)
                {
                    //Exit application
                    Environment.Exit(0);
                }
                else
                {
                    //Exit application terminate as fail
                    Environment.Exit(1603);
                }
            }
            catch (Exception e)
            {
                // Any exception escaping the install or uninstall path, including from the
                // directory creation above, ends with exit code 1603.
                if (boolDebug)
                {
                    System.Windows.Forms.MessageBox.Show("Main catch statement error message = " + e.Message);
                }
                //Exit application terminate as fail
                Environment.Exit(1603);
            }
        }
    }
}
