// Stand-in for the host framework (HP.SupportFramework.*) that shows the battery check page.
// It declares the namespaces that BCMain imports and holds only the three classes it calls: the
// host's window, the improvement-program prompt (not rebuilt) and the warranty ID.
using System.Windows;
using System.Windows.Controls;

namespace HP.SupportFramework.HPSFPrerequisite { }
namespace HP.SupportFramework.HPSFSolutionViewer { }
namespace HP.SupportFramework.HPSFSecurity { }
namespace HP.SupportFramework.HPSFContent { }
namespace HP.SupportFramework.HPSFContent.ASLComponents { }
namespace HP.SupportFramework.HPSFContent.CBIEngineSchema { }
namespace HP.SupportFramework.HPSFSchema { }
namespace HP.SupportFramework.HPSFCommon { }

namespace HP.SupportFramework.HPSFCustomResource
{
    /// <summary>
    /// The host's window: a refresh and a settings button, disabled until the page enables them,
    /// above the frame that holds the page.
    /// </summary>
    public class HPSACustomWindow : Window
    {
        public Button refreshButton = new Button { Content = "Refresh", IsEnabled = false };
        public Button settingsButton = new Button { Content = "Settings", IsEnabled = false };
        public Frame pageFrame = new Frame();

        public HPSACustomWindow()
        {
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(refreshButton);
            buttons.Children.Add(settingsButton);
            DockPanel.SetDock(buttons, Dock.Top);

            DockPanel panel = new DockPanel();
            panel.Children.Add(buttons);
            panel.Children.Add(pageFrame);
            Content = panel;
        }
    }
}

namespace HP.SupportFramework.HPSFReporting
{
    public class Reporting
    {
        /// <summary>
        /// The host's improvement-program prompt is not rebuilt: this does nothing.
        /// </summary>
        public void popCIP(int mode)
        {
        }
    }
}

namespace HP.SupportFramework.HPSFWarranty
{
    public class HPWarranty
    {
        /// <summary>
        /// The warranty ID: the type as four hex digits, then the start date as yyyyMMdd.
        /// </summary>
        public string getWarrantyID(ushort type, ushort year, ushort month, ushort day)
        {
            return type.ToString("X4") + year.ToString("D4") + month.ToString("D2") + day.ToString("D2");
        }
    }
}
