// Stand-in for Spatial's RADF framework, Spatial.RADF.CoreGui: the feature plug-in interface with its
// window callbacks, and the GUI helpers that the desktop front end calls.

namespace Spatial.RADF.CoreGui
{
	public delegate System.Windows.Controls.ContentControl CreateFeatureWindowCallback(string title);

	public delegate System.Windows.Controls.ContentControl CreateView3DWindowCallback(string title, bool createViewport, Spatial.RADF.Core.UId docId);

	public interface IFeatureFactory : Spatial.RADF.Core.IPluginFactory
	{
		void Create(Microsoft.Windows.Controls.Ribbon.Ribbon ribbon, CreateFeatureWindowCallback featureWindowCallback, CreateView3DWindowCallback view3DWindowCallback);
	}

	public class WaitCursor : System.IDisposable
	{
		public WaitCursor()
		{
			System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
		}

		public void Dispose()
		{
			System.Windows.Input.Mouse.OverrideCursor = null;
		}
	}

	public class GuiHelper
	{
		public static GuiHelper Instance { get; } = new GuiHelper();

		public bool ShowOpenFileDialog(string title, string filter, out string file)
		{
			Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
			dialog.Title = title;
			dialog.Filter = filter;

			bool ok = dialog.ShowDialog() == true;
			file = dialog.FileName;
			return ok;
		}

		public bool ShowSaveFileDialog(string title, string filter, ref string file)
		{
			Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
			dialog.Title = title;
			dialog.Filter = filter;
			if (file != null)
				dialog.FileName = file;

			bool ok = dialog.ShowDialog() == true;
			file = dialog.FileName;
			return ok;
		}
	}
}
