using System;
using System.Collections.Generic;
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
    /// The static paths are read from the registry once, when the class is first used. If a
    /// registry read fails, the path falls back to an empty string and points somewhere relative.
    /// </summary>
    class HPThermalAssistant
    {
        //Declare a new instance of class CommonFunctions
        static CommonFunctions cf = new CommonFunctions();

        //Declare the Start Menu IXVEVO programs directory path used for creating shortcut
        static string strLinkPath = cf.getStartUpPath() + @"\IXVEVO\";

        //Declare the HPSA install path, which holds the HPTA application
        static string strAppPath = cf.getHPSAPath();

        //Declare full path to the IXVEVO Thermal Assistant executable.
        static string strExe = strAppPath + @"Resources\HPThermalAssistant\HPThermalAssistant.exe";

        //Boolean to allow debug messages
        static bool boolDebug = false;

        /// <summary>
        /// This function creates the IXVEVO Thermal Assistant shortcut and copies the flag file to the resource directory.
        /// </summary>
        /// <returns>Returns a 0 if sucessful or 1 if failure</returns>
        internal int installThermalFlag()
        {
            // The shortcut step and the flag file step are independent. Each one is skipped
            // quietly when its target is missing, and the method still returns 0.
            try
            {
                //Check if HPTA debug flag is true
                if (cf.DetectDebug().ToLower() == "true")
                {
                    // This sets a separate static flag from the one in Program, so the registry
                    // value is read again here.
                    boolDebug = true;
                }

                if (boolDebug)
                { System.Windows.Forms.MessageBox.Show("HPThermalAssistant.installThermalFlag(): Entering"); }

                //Check if the IXVEVO Thermal Assistant executable exists in the directory, if it does create link.
                if (System.IO.File.Exists(strExe))
                {
                    if (boolDebug)
                    { System.Windows.Forms.MessageBox.Show("HPThermalAssistant.installThermalFlag(): HPThermalAssistant.exe check pass."); }

                    //Create class instance
                    WshShellClass sh = new WshShellClass();

                    //Icon file path
                    string strIcon = strExe + ",0";

                    //check if the hyperlink directory exists, if does not exist create one
                    if (!Directory.Exists(strLinkPath))
                    { Directory.CreateDirectory(strLinkPath); }

                    //Declare and initialize hyperlink path
                    string strLink = strLinkPath + "IXVEVO Thermal Assistant.lnk";

                    //Declare and initialize the start folder for the hyperlink
                    string strDir = strAppPath;

                    //Declare and initialize the link description
                    string strDesc = "IXVEVO Thermal Assistant";

                    //Create shortcut
                    cf.createShortCutFile(sh, strLink, strDesc, strExe, strDir, "", strIcon, "/p 1");

                    // createShortCutFile swallows its own errors, so this message appears even if
                    // the link was not saved.
                    if (boolDebug)
                    { System.Windows.Forms.MessageBox.Show("HPThermalAssistant.installThermalFlag(): Shortcut file created"); }

                }

                //Check if the resource directory exists. If it does not exist road ahead. It should exist on install 
                //but may have been deleted after uninstallation of another dependent app.
                if (Directory.Exists(strAppPath + @"Resources\HPThermalAssistant"))
                {
                    // strAppPath is concatenated without a separator, so the registry Path value
                    // must end with a backslash.
                    if (boolDebug)
                    { System.Windows.Forms.MessageBox.Show("HPThermalAssistant.installThermalFlag(): Preparing to copy flag file."); }

                    //Call function
                    cf.copyFileToResourceDir(strAppPath + @"Resources\HPThermalAssistant", "HPThermalAssistant.dll");

                    if (boolDebug)
                    { System.Windows.Forms.MessageBox.Show("HPThermalAssistant.installThermalFlag(): Flag file copied."); }
                }

                // Helper failures are swallowed inside CommonFunctions, so this returns 0 unless
                // an exception escapes this method directly.
                return 0;
            }
            catch (Exception e)
            {
                if (boolDebug)
                {
                    System.Windows.Forms.MessageBox.Show("HPThermalAssistant.installThermalFlag(): Catch statement. Error = " + e.Message);
                }
                return 1;
            }
        }


        /// <summary>
        /// This function deletes the IXVEVO Thermal Assistant flag file from the resource directory and removes the shortcut.
        /// </summary>
        /// <returns>Returns a 0 if sucessful or 1 if failure</returns>
        internal int uninstallThermalFlag()
        {

            // The order is flag file, then link, then folder. The folder can only be removed once
            // the link is gone.
            try
            {
                //Check if HPTA debug flag is true
                if (cf.DetectDebug().ToLower() == "true")
                {
                    boolDebug = true;
                }

                if (boolDebug)
                { System.Windows.Forms.MessageBox.Show("HPThermalAssistant.uninstallThermalFlag(): Entering"); }

                //Check if the file exists
                if (System.IO.File.Exists(strAppPath + @"Resources\HPThermalAssistant\HPThermalAssistant.dll"))
                {
                    // The debug messages after each step print whether or not a file was actually
                    // deleted.
                    System.IO.File.Delete(strAppPath + @"Resources\HPThermalAssistant\HPThermalAssistant.dll");
                }

                if (boolDebug)
                { System.Windows.Forms.MessageBox.Show("HPThermalAssistant.uninstallThermalFlag(): Flag file deleted."); }

                if (System.IO.File.Exists(strLinkPath + "IXVEVO Thermal Assistant.lnk"))
                {
                    //Delete the shortcuts
                    System.IO.File.Delete(strLinkPath + "IXVEVO Thermal Assistant.lnk");
                }

                if (boolDebug)
                { System.Windows.Forms.MessageBox.Show("HPThermalAssistant.uninstallThermalFlag(): Shortcut deleted"); }

                //Check if the dir exists
                if (Directory.Exists(strLinkPath))
                {
                    //List the files in the dir and act accordingly
                    if (Directory.GetFiles(strLinkPath).Length < 1)
                    {
                        // The IXVEVO Start menu folder is deleted only when it holds no files, so
                        // shortcuts from other tools keep it. Directory.Delete without recursion
                        // throws if subfolders remain, and that lands in the catch and returns 1.
                        Directory.Delete(strLinkPath);
                        if (boolDebug)
                        { System.Windows.Forms.MessageBox.Show("HPThermalAssistant.uninstallThermalFlag(): Shortcut folder IXVEVO deleted."); }
                    }
                }

                return 0;
            }
            catch (Exception e)
            {
                if (boolDebug)
                {
                    System.Windows.Forms.MessageBox.Show("HPThermalAssistant.uninstallThermalFlag(): Catch statemet. Error = " + e.Message);
                }
                return 1;
            }
        }
    }
}
