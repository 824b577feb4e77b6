/*
 * At startup, builds the main window, takes an optional first argument as the database file, shows
 * the window, then parses that file.
 */
namespace Spatial.RADF.Desktop
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : System.Windows.Application
	{
		private void Application_Startup(object sender, System.Windows.StartupEventArgs e)
		{
			Spatial.RADF.Desktop.MainWindow mainWindow = new Spatial.RADF.Desktop.MainWindow();

			// Without arguments, defaultDBFile keeps its existing value.
			if (e.Args.Length > 0)
				mainWindow.defaultDBFile = e.Args[0];

			mainWindow.Show();
			mainWindow.BravitroParaParse(mainWindow.defaultDBFile);
		}
	}
}
