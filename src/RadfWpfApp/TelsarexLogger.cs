/*
 * Appends one message line to the given file, creating it if absent.
 */
namespace Spatial.RADF.Desktop
{
	public class TelsarexLogger
	{
		public void logging(string file, string message)
		{
			System.IO.File.AppendAllText(file, message + System.Environment.NewLine);
		}
	}
}
