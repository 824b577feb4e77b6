// Stand-in for Spatial's RADF framework, Spatial.RADF.WPF: documents, views and their facades.
// No ACIS modeller or renderer stands behind them: a document keeps its kind, its undo steps and
// its active command, and a view shows its own state as text.

namespace Spatial.RADF.WPF
{
	public enum ViewRenderingModeType
	{
		Model,
		Polygon,
		Rich,
		Document2D
	}

	public class DocumentViewFacadeFactory
	{
		public DocumentViewFacade Create(string title, Spatial.RADF.Core.UId docId, string viewType)
		{
			RadfDoc doc = Spatial.RADF.Core.DocumentViewContainerManager.Instance.GetDocumentViewContainer(docId).Document as RadfDoc;
			return new DocumentViewFacade(title, doc, viewType == "RadfView" ? new RadfView(doc) : null);
		}
	}

	public class DocumentViewFacade : AvalonDock.DockableContent, Spatial.RADF.Core.IDocumentViewFacade
	{
		public DocumentViewFacade(string title, RadfDoc doc, RadfView view)
		{
			Title = title;
			radfDoc = doc;
			radfView = view;
			Views = new System.Collections.Generic.List<Spatial.RADF.Core.IView>();
			if (view != null)
			{
				Views.Add(view);
				Content = view;
			}
		}

		public Microsoft.Windows.Controls.Ribbon.RibbonTab RibbonTab { get; set; }
		public RadfDoc radfDoc { get; private set; }
		public RadfView radfView { get; private set; }
		public System.Collections.Generic.List<Spatial.RADF.Core.IView> Views { get; private set; }
		public bool IsClosed { get; private set; }

		public Spatial.RADF.Core.IView3DSetting View3DSetting
		{
			get { return radfView; }
		}

		public event System.EventHandler SelectedChanged;

		// Not raised: the main window's handler only reads State and does nothing with it.
		public event System.EventHandler StateChanged
		{
			add { }
			remove { }
		}

		protected override void OnSelected(System.Windows.RoutedEventArgs e)
		{
			base.OnSelected(e);
			if (SelectedChanged != null)
				SelectedChanged(this, System.EventArgs.Empty);
		}

		public bool Close()
		{
			if (radfDoc.IsModified &&
				System.Windows.MessageBox.Show(Title + " is modified. Close it anyway?", "Close", System.Windows.MessageBoxButton.YesNo) != System.Windows.MessageBoxResult.Yes)
				return false;

			IsClosed = true;
			return true;
		}

		public void GetSaveFilterString(ref string filter)
		{
			filter = "Radf" + radfDoc.Kind + " Files (*.Radf" + radfDoc.Kind + ")|*.Radf" + radfDoc.Kind;
		}
	}

	public class RadfDoc
	{
		System.Collections.Generic.Stack<string> m_UndoSteps = new System.Collections.Generic.Stack<string>();
		System.Collections.Generic.Stack<string> m_RedoSteps = new System.Collections.Generic.Stack<string>();
		string m_ActiveCommand;

		public RadfDoc()
		{
			RadfDocCli = new RadfDocCli(this);
		}

		public RadfDocCli RadfDocCli { get; private set; }

		// Part, Assembly or 2d, as in the file extensions .RadfPart, .RadfAssembly and .Radf2d
		public string Kind { get; private set; }
		public bool IsModified { get; private set; }

		internal int UndoStepCount
		{
			get { return m_UndoSteps.Count; }
		}

		public void NewPartDocument()
		{
			Kind = "Part";
		}

		public void NewAssemblyDocument()
		{
			Kind = "Assembly";
		}

		public void OpenDocument(string file)
		{
			switch (System.IO.Path.GetExtension(file).ToLower())
			{
				case ".radfpart": Kind = "Part"; break;
				case ".radfassembly": Kind = "Assembly"; break;
				case ".radf2d": Kind = "2d"; break;
			}
		}

		public void SaveDocument(string file)
		{
			System.IO.File.WriteAllText(file, "Radf" + Kind + System.Environment.NewLine);
			IsModified = false;
		}

		public void SetModified(bool modified)
		{
			IsModified = modified;
		}

		internal void AddUndoStep(string commandId)
		{
			m_UndoSteps.Push(commandId);
			m_RedoSteps.Clear();
			IsModified = true;
		}

		public bool CanEditUndo()
		{
			return m_UndoSteps.Count > 0;
		}

		public void OnEditUndo()
		{
			moveStep(m_UndoSteps, m_RedoSteps);
		}

		public bool CanEditRedo()
		{
			return m_RedoSteps.Count > 0;
		}

		public void OnEditRedo()
		{
			moveStep(m_RedoSteps, m_UndoSteps);
		}

		void moveStep(System.Collections.Generic.Stack<string> from, System.Collections.Generic.Stack<string> to)
		{
			to.Push(from.Pop());
			IsModified = true;
			RadfDocCli.RefreshViews();
		}

		internal void StartCommand(string commandId)
		{
			m_ActiveCommand = commandId;
		}

		internal void ExitCommand()
		{
			m_ActiveCommand = null;
		}

		public bool IsActiveCommand()
		{
			return m_ActiveCommand != null;
		}

		public bool ShowExitCommandMsgBox()
		{
			if (!IsActiveCommand())
				return true;

			if (System.Windows.MessageBox.Show("Exit the command " + m_ActiveCommand + "?", "Command", System.Windows.MessageBoxButton.YesNo) != System.Windows.MessageBoxResult.Yes)
				return false;

			ExitCommand();
			return true;
		}
	}

	public class RadfDocCli
	{
		RadfDoc m_Doc;

		internal RadfDocCli(RadfDoc doc)
		{
			m_Doc = doc;
		}

		public void BuildTree()
		{
			// the stand-in has no model tree to build
		}

		public void RefreshViews()
		{
			foreach (Spatial.RADF.Core.IDocumentViewFacade facade in Spatial.RADF.Core.DocumentViewFacadeManager.Instance.DocumentViewFacades)
			{
				DocumentViewFacade docFacade = facade as DocumentViewFacade;
				if (docFacade != null && docFacade.radfDoc == m_Doc && docFacade.radfView != null)
					docFacade.radfView.Refresh();
			}
		}
	}

	public class RadfView : System.Windows.Controls.TextBlock, Spatial.RADF.Core.IView, Spatial.RADF.Core.IView3DSetting
	{
		RadfDoc m_Doc;
		string m_ViewMode = "View_Isometric";
		System.Collections.Generic.HashSet<string> m_OnCommands = new System.Collections.Generic.HashSet<string>();

		public RadfView(RadfDoc doc)
		{
			m_Doc = doc;
			RadfViewCli = new RadfViewCli();
			Refresh();
		}

		public RadfViewCli RadfViewCli { get; private set; }
		public ViewRenderingModeType RenderingMode { get; set; }
		public bool IsDisplayWorkPlane { get; private set; }

		public ViewRenderingModeType GetRenderingMode()
		{
			return RenderingMode;
		}

		static ViewRenderingModeType renderingModeOf(string name)
		{
			switch (name)
			{
				case "polygon": return ViewRenderingModeType.Polygon;
				case "rich": return ViewRenderingModeType.Rich;
				case "2ddocument": return ViewRenderingModeType.Document2D;
				default: return ViewRenderingModeType.Model;
			}
		}

		public void SetRenderingMode(string name)
		{
			RenderingMode = renderingModeOf(name);
			Refresh();
		}

		public void ZoomAll()
		{
			// no geometry to fit in the stand-in
		}

		public void SetViewMode(string direction)
		{
			m_ViewMode = direction;
			Refresh();
		}

		public void DisplayWorkPlane()
		{
			IsDisplayWorkPlane = !IsDisplayWorkPlane;
			Refresh();
		}

		// cmd_render_<name> is on while the view renders in that mode; each cmd_onoff_* command has an on state.
		internal bool IsOn(string commandId)
		{
			if (commandId.StartsWith("cmd_render_"))
				return RenderingMode == renderingModeOf(commandId.Substring("cmd_render_".Length));
			return m_OnCommands.Contains(commandId);
		}

		internal void TurnOver(string commandId)
		{
			if (!m_OnCommands.Remove(commandId))
				m_OnCommands.Add(commandId);
			Refresh();
		}

		internal void Refresh()
		{
			Text = m_Doc.Kind + " document, " + m_Doc.UndoStepCount + " steps\n" +
				RenderingMode + " rendering, " + m_ViewMode + (IsDisplayWorkPlane ? ", work plane" : "") + "\n" +
				string.Join(", ", m_OnCommands);
		}
	}

	public class RadfViewCli
	{
		public bool IsActive { get; private set; }

		public void OnActivateView(bool active)
		{
			IsActive = active;
		}

		public void PreProcessBeforeSave()
		{
			// the stand-in's views keep nothing in the document
		}

		public void PostProcessAfterSave()
		{
		}
	}

	public class RadfTimerInterface
	{
		public static RadfTimerInterface Instance { get; } = new RadfTimerInterface();

		public void InitCallbacks()
		{
			// no native core to call back
		}
	}

	public class RadfSaveRestoreUtilityInterface
	{
		public static RadfSaveRestoreUtilityInterface Instance { get; } = new RadfSaveRestoreUtilityInterface();

		public void InitCallbacks()
		{
			// no native core to call back
		}
	}

	public static class RadfUtility
	{
		public static void RadfUtilityExitCommand()
		{
			radf_cli.RadfUtilityCli.ExitCommand();
		}
	}
}
