// Stand-in for AvalonDock 1.3, which is not served: a plain layout on standard WPF controls,
// with panes as tab controls and contents as their tabs; nothing docks, floats or hides.

namespace AvalonDock
{
	public enum DockableContentState
	{
		Docked,
		Hidden
	}

	public class DockingManager : System.Windows.Controls.ContentControl
	{
	}

	public class ResizingPanel : System.Windows.Controls.Primitives.UniformGrid
	{
		public System.Windows.Controls.Orientation Orientation { get; set; }

		protected override void OnInitialized(System.EventArgs e)
		{
			base.OnInitialized(e);
			if (Orientation == System.Windows.Controls.Orientation.Horizontal)
				Rows = 1;
			else
				Columns = 1;
		}
	}

	public class DockablePane : System.Windows.Controls.TabControl
	{
	}

	public class DocumentPane : System.Windows.Controls.TabControl
	{
	}

	public class DockableContent : System.Windows.Controls.TabItem
	{
		public string Title
		{
			get { return Header as string; }
			set { Header = value; }
		}

		public DockableContentState State { get; set; }
	}
}
