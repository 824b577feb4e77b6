// Stand-in for Spatial's RADF framework, radf_cli: the C++/CLI command layer. Commands act on the
// current document and its view; the ACIS commands only record an undo step.

namespace radf_cli
{
	public static class RadfUtilityCli
	{
		internal static string BravitroLogPath { get; private set; }
		internal static string BravitroJScriptPath { get; private set; }

		internal static Spatial.RADF.WPF.DocumentViewFacade CurrentFacade
		{
			get { return Spatial.RADF.Core.DocumentViewFacadeManager.Instance.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade; }
		}

		public static void RunCommand(string commandId)
		{
			Spatial.RADF.WPF.DocumentViewFacade facade = CurrentFacade;
			if (facade == null)
				return;

			switch (commandId)
			{
				case "cmd_add_new_part":
				case "cmd_add_new_assembly":
				case "cmd_acis_reset_doc":
				case "cmd_run_telsarex_script":
					facade.radfDoc.AddUndoStep(commandId);
					break;
				case "cmd_zoom_window":
					facade.radfDoc.StartCommand(commandId);
					break;
				default:
					if (commandId.StartsWith("cmd_render_"))
						facade.radfView.SetRenderingMode(commandId.Substring("cmd_render_".Length));
					else if (commandId.StartsWith("cmd_onoff_"))
						facade.radfView.TurnOver(commandId);
					break;
			}
		}

		public static void ExitCommand()
		{
			Spatial.RADF.WPF.DocumentViewFacade facade = CurrentFacade;
			if (facade != null)
				facade.radfDoc.ExitCommand();
		}

		public static void FindFileNameExtension(string file, ref string ext)
		{
			ext = System.IO.Path.GetExtension(file);
		}

		public static void SetBravitroLogPath(string path)
		{
			BravitroLogPath = path;
		}

		public static void SetBravitroJScriptPath(string path)
		{
			BravitroJScriptPath = path;
		}
	}

	public class RadfCommandStatusCli
	{
		string m_CommandId;

		public RadfCommandStatusCli(string commandId)
		{
			m_CommandId = commandId;
		}

		public bool IsStatusExacutable()
		{
			return RadfUtilityCli.CurrentFacade != null;
		}

		public bool IsStatusOn()
		{
			Spatial.RADF.WPF.DocumentViewFacade facade = RadfUtilityCli.CurrentFacade;
			return facade != null && facade.radfView != null && facade.radfView.IsOn(m_CommandId);
		}
	}
}
