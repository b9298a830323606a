using System.Windows.Controls;

// The battery status images. Their art is missing, so each is a blank placeholder.
namespace PRITEVEL.Controls
{
    public class batteryGreen : UserControl { }

    public class batteryYellow : UserControl { }

    public class batteryRed : UserControl { }

    public class batteryGray : UserControl { }
}
