using System;
using System.Windows;
using HP.SupportFramework.HPSFCustomResource;

namespace PRITEVEL
{
    /// <summary>
    /// Starts the battery check page in the host's window.
    /// Arguments: /advanced, /service and /testModeUIFile followed by a results file.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            bool advancedMode = false;

            // BCMain reads these three properties. An empty test-mode file name means the default
            // results file.
            Properties["testModeUIFile"] = "";
            Properties["shownAlready"] = false;
            Properties["serviceMode"] = false;

            for (int i = 0; i < e.Args.Length; i++)
            {
                switch (e.Args[i].ToLower())
                {
                    case "/advanced":
                        advancedMode = true;
                        break;
                    case "/service":
                        Properties["serviceMode"] = true;
                        break;
                    case "/testmodeuifile":
                        if (i + 1 < e.Args.Length)
                            Properties["testModeUIFile"] = e.Args[++i];
                        break;
                }
            }

            HPSACustomWindow uiControl = new HPSACustomWindow();
            MainWindow = uiControl;
            uiControl.pageFrame.Navigate(new BCMain(advancedMode));
            uiControl.Show();
        }
    }
}
