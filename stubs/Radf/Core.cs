// Stand-in for Spatial's RADF framework, Spatial.RADF.Core: the document, facade, configuration and
// plug-in managers that the desktop front end calls. The native core behind them is not rebuilt.

namespace Spatial.RADF.Core
{
	public class UId
	{
	}

	public interface IView
	{
	}

	public interface IPluginFactory
	{
		void Terminate();
	}

	public interface IDocumentViewFacade
	{
		bool IsClosed { get; }
		System.Collections.Generic.List<IView> Views { get; }
	}

	public interface IView3DSetting
	{
		Spatial.RADF.WPF.ViewRenderingModeType RenderingMode { get; set; }
		bool IsDisplayWorkPlane { get; }
	}

	public class FacadeCreatedEventArgs : System.EventArgs
	{
		public FacadeCreatedEventArgs(IDocumentViewFacade currentFacade, IDocumentViewFacade facade)
		{
			CurrentFacade = currentFacade;
			Facade = facade;
		}

		public IDocumentViewFacade CurrentFacade { get; private set; }
		public IDocumentViewFacade Facade { get; private set; }
	}

	public class DocumentViewFacadeManager
	{
		Spatial.RADF.WPF.DocumentViewFacadeFactory m_Factory;

		public static DocumentViewFacadeManager Instance { get; } = new DocumentViewFacadeManager();

		public event System.EventHandler<FacadeCreatedEventArgs> FacadeCreated;

		public System.Collections.Generic.List<IDocumentViewFacade> DocumentViewFacades { get; } = new System.Collections.Generic.List<IDocumentViewFacade>();

		public int CurrentIndex { get; set; } = -1;

		public IDocumentViewFacade CurrentFacade
		{
			get
			{
				if (CurrentIndex < 0 || CurrentIndex >= DocumentViewFacades.Count)
					return null;
				return DocumentViewFacades[CurrentIndex];
			}
		}

		public void Init(Spatial.RADF.WPF.DocumentViewFacadeFactory factory)
		{
			m_Factory = factory;
		}

		public IDocumentViewFacade CreateFacade(string title, UId docId, string viewType)
		{
			IDocumentViewFacade previousFacade = CurrentFacade;
			IDocumentViewFacade facade = m_Factory.Create(title, docId, viewType);

			DocumentViewFacades.Add(facade);
			CurrentIndex = DocumentViewFacades.Count - 1;

			if (FacadeCreated != null)
				FacadeCreated(this, new FacadeCreatedEventArgs(previousFacade, facade));
			return facade;
		}

		public int GetFacadeIndex(IDocumentViewFacade facade)
		{
			return DocumentViewFacades.IndexOf(facade);
		}

		public bool CurrentFacadeIsEmpty()
		{
			return CurrentFacade == null;
		}
	}

	public class DocumentViewContainer
	{
		public object Document { get; } = new Spatial.RADF.WPF.RadfDoc();
		public UId DocumentViewContainerId { get; } = new UId();
	}

	public class DocumentViewContainerManager
	{
		System.Collections.Generic.List<DocumentViewContainer> m_Containers = new System.Collections.Generic.List<DocumentViewContainer>();

		public static DocumentViewContainerManager Instance { get; } = new DocumentViewContainerManager();

		public DocumentViewContainer CreateDocumentViewContainer()
		{
			DocumentViewContainer container = new DocumentViewContainer();
			m_Containers.Add(container);
			return container;
		}

		internal DocumentViewContainer GetDocumentViewContainer(UId id)
		{
			return m_Containers.Find(container => container.DocumentViewContainerId == id);
		}

		public void Dispose()
		{
			m_Containers.Clear();
		}
	}

	public class RadfConfig
	{
		public static RadfConfig Instance { get; private set; }

		public System.Configuration.Configuration Configuration { get; private set; }

		public static void Initialize()
		{
			Instance = new RadfConfig();
			Instance.Configuration = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
		}

		public string GetAppSettingString(string key)
		{
			System.Configuration.KeyValueConfigurationElement setting = Configuration.AppSettings.Settings[key];
			return setting == null ? null : setting.Value;
		}
	}

	public class CoreManager
	{
		public static CoreManager Instance { get; } = new CoreManager();

		public void InitPluginManager(System.Configuration.Configuration config)
		{
			System.Configuration.KeyValueConfigurationElement plugins = config.AppSettings.Settings["Plugins"];
			if (plugins != null)
				PluginManager.Instance.CreateFactories(plugins.Value);
		}

		public void InitCore()
		{
			// no native core to start in the stand-in
		}
	}

	public class PluginManager
	{
		System.Collections.Generic.List<IPluginFactory> m_Factories = new System.Collections.Generic.List<IPluginFactory>();

		public static PluginManager Instance { get; } = new PluginManager();

		internal void CreateFactories(string typeNames)
		{
			foreach (string typeName in typeNames.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				m_Factories.Add((IPluginFactory)System.Activator.CreateInstance(System.Type.GetType(typeName.Trim(), true)));
			}
		}

		public System.Collections.Generic.List<IPluginFactory> GetFactories(System.Type type)
		{
			return m_Factories.FindAll(factory => type.IsInstanceOfType(factory));
		}
	}
}
