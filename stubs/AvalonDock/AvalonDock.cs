// Stand-in for AvalonDock 1.3, which is not served: a plain layout on standard WPF controls,
// with panes as tab controls and contents as their tabs; nothing docks or floats. As in AvalonDock,
// a content's tab has a context menu with "Hide", which takes it out of its pane until Show() puts it back.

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
		private System.Windows.Controls.ItemsControl m_ContainerPane;

		public DockableContent()
		{
			System.Windows.Controls.MenuItem hideItem = new System.Windows.Controls.MenuItem();
			hideItem.Header = "Hide";
			hideItem.Click += delegate { Hide(); };
			ContextMenu = new System.Windows.Controls.ContextMenu();
			ContextMenu.Items.Add(hideItem);
		}

		public string Title
		{
			get { return Header as string; }
			set { Header = value; }
		}

		public DockableContentState State { get; set; }

		public void Hide()
		{
			System.Windows.Controls.ItemsControl pane = System.Windows.Controls.ItemsControl.ItemsControlFromItemContainer(this);
			if (pane != null)
			{
				m_ContainerPane = pane;
				pane.Items.Remove(this);
			}
			State = DockableContentState.Hidden;
		}

		public void Show()
		{
			if (m_ContainerPane != null && !m_ContainerPane.Items.Contains(this))
				m_ContainerPane.Items.Add(this);
			IsSelected = true;
			State = DockableContentState.Docked;
		}
	}
}
