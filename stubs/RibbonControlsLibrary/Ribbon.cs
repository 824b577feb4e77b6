// Stand-in for the Microsoft Ribbon for WPF library (RibbonControlsLibrary), which is not served:
// each control hands on to the .NET Framework's own System.Windows.Controls.Ribbon.

namespace Microsoft.Windows.Controls.Ribbon
{
	public class RibbonWindow : System.Windows.Controls.Ribbon.RibbonWindow
	{
	}

	public class Ribbon : System.Windows.Controls.Ribbon.Ribbon
	{
	}

	public class RibbonTab : System.Windows.Controls.Ribbon.RibbonTab
	{
	}

	public class RibbonGroup : System.Windows.Controls.Ribbon.RibbonGroup
	{
	}

	public class RibbonButton : System.Windows.Controls.Ribbon.RibbonButton
	{
	}

	public class RibbonToggleButton : System.Windows.Controls.Ribbon.RibbonToggleButton
	{
	}

	public class RibbonApplicationMenu : System.Windows.Controls.Ribbon.RibbonApplicationMenu
	{
	}

	public class RibbonApplicationMenuItem : System.Windows.Controls.Ribbon.RibbonApplicationMenuItem
	{
	}
}
