/*
 * Hosts the main ribbon window of a desktop modelling application. It docks document views, adds
 * plugin features to the ribbon, and turns a CSV parameter table into scripts. The constructor
 * subscribes to facade creation and starts the timer and save/restore callbacks. OnContentRendered
 * then sets up the facade manager, configuration, plugins, features and core in that order,
 * enables events and hooks window messages. Selection handlers keep the manager's current index,
 * ribbon tab and toggles in step; the shared eventsEnabled flag mutes them during window creation
 * and closing. Selecting a row of the parsed table writes and runs a script; the nested
 * CommandImpl exposes the ribbon's ICommand objects.
 */
using Microsoft.Windows.Controls.Ribbon;
using System;
using System.Windows.Input;
using System.Windows.Interop;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Spatial.RADF.Desktop
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : RibbonWindow
	{
		#region Declaration
		/// <summary>
		/// Singleton manager holding the list of document view facades and the current index. Event
		/// handlers use it here, and the nested command classes read it directly because nested
		/// classes can reach private members of MainWindow.
		/// </summary>
		Spatial.RADF.Core.DocumentViewFacadeManager facadeManager;
		/// <summary>
		/// Stays false until OnContentRendered finishes setup. create3DWindow, WndProc, the closing
		/// handler and several commands clear it temporarily. View host selection changes, GUI
		/// update requests and many command Execute methods return at once while it is false.
		/// </summary>
		bool eventsEnabled = false;
		/// <summary>
		/// Singleton interfaces whose callbacks are initialised once in the constructor and kept
		/// for the window's lifetime.
		/// </summary>
		Spatial.RADF.WPF.RadfTimerInterface timerInterface;
		Spatial.RADF.WPF.RadfSaveRestoreUtilityInterface saveRestoreUtilityInterface;

		/// <summary>
		/// Static, so a single timer is shared by every MainWindow instance; each construction sets
		/// its interval and starts it again.
		/// </summary>
		private static System.Windows.Forms.Timer dispatcherTimer = new System.Windows.Forms.Timer();
		#endregion // Declaraton

		/// <summary>
		/// Path of the CSV parameter database, null until a caller sets it. dg_SelectionChanged
		/// returns early while it is null. BravitroParaParse builds the log path from its
		/// directory, and new FileInfo(null) throws ArgumentNullException, so it must be set before
		/// parsing.
		/// </summary>
		public string defaultDBFile { get; set; }

		/// <summary>
		/// Set by BravitroParaParse to timer.log under AGM-output\TEMP beside the database folder;
		/// dg_SelectionChanged appends its timing lines to the same file.
		/// </summary>
		public string LogFile { get; set; }

		/// <summary>
		/// Created in the constructor and used by both parsing and row selection to append timing
		/// lines to LogFile.
		/// </summary>
		public TelsarexLogger Logger { get; set; }

		/// <summary>
		/// Merged parameter columns from the last parse. Kept next to the DataTable because the row
		/// handler needs the alter flags and alter values, which exist only on these column
		/// objects.
		/// </summary>
		public List<TelsarexParaColumn> theTable { get; set; }

		#region Construction
		/// <summary>
		/// InitializeComponent must run first so named XAML elements exist before handlers touch
		/// them; document and plugin setup waits until OnContentRendered.
		/// </summary>
		public MainWindow()
		{
			this.InitializeComponent();

			//Associate facadeManager Create Session event handler
			facadeManager = Spatial.RADF.Core.DocumentViewFacadeManager.Instance;
			// Unsubscribed again in RibbonWindow_Closing once closing is allowed.
			facadeManager.FacadeCreated += facadeManager_FacadeCreated;

			// The Closing handler asks every facade to close and can cancel the close.
			this.Closing += new System.ComponentModel.CancelEventHandler(RibbonWindow_Closing);

			// Setting a 5 ms window for the dispatcher timer responses.
			dispatcherTimer.Interval = 5;
			// The interval is in milliseconds, so 5 gives a tick roughly every 5 ms while the
			// message loop runs.
			dispatcherTimer.Start();
			// Create timer manager interface
			timerInterface = Spatial.RADF.WPF.RadfTimerInterface.Instance;
			// Callbacks are initialised before the window loads, so they are ready by the time
			// plugins and core start in OnContentRendered.
			timerInterface.InitCallbacks();

			// Create save/restore utility interface
			saveRestoreUtilityInterface = Spatial.RADF.WPF.RadfSaveRestoreUtilityInterface.Instance;
			saveRestoreUtilityInterface.InitCallbacks();

			// The command object needs the window's named controls, so it is built on Loaded
			// rather than in the constructor.
			this.Loaded += new System.Windows.RoutedEventHandler(WindowLoaded);

			// Both paths start null; dg_SelectionChanged treats a null defaultDBFile as "no
			// database loaded".
			defaultDBFile = null;
			LogFile = null;
			Logger = new TelsarexLogger();
		}
		#endregion// Construction

		/// <summary>
		/// Returns the grid that BravitroParaParse binds the parameter table to and whose row
		/// selection drives dg_SelectionChanged.
		/// </summary>
		public System.Windows.Controls.DataGrid CustomDataGrid()
		{
			return _customDataGrid;
		}

		#region EventHandle

		/// <summary>
		/// Makes a CommandImpl the DataContext, so bindings to its cmd* properties resolve against
		/// one command set per window.
		/// </summary>
		private void WindowLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
			CommandImpl impl = new CommandImpl(this);
			this.DataContext = impl;
		}
		#endregion // EventHandle

		#region Method

		/// <summary>
		/// Reads the configuration object from RadfConfig, so RadfConfig.Initialize must already
		/// have run, as OnContentRendered ensures. The stopwatch brackets plugin manager
		/// initialisation.
		/// </summary>
		private void loadPlugins()
		{
			System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();

			// intializing only defined plugins
			System.Configuration.Configuration config = Spatial.RADF.Core.RadfConfig.Instance.Configuration;

			// Initialises the plugin manager from the configuration; the factories returned later
			// by PluginManager.GetFactories come from this step.
			Spatial.RADF.Core.CoreManager.Instance.InitPluginManager(config);

			stopWatch.Stop();
		}

		/// <summary>
		/// Lets every registered feature factory add its controls to the main ribbon. Each factory
		/// gets two callbacks: one for a docked feature window and one for a 3D document window.
		/// </summary>
		private void createFeatures()
		{
			List<Spatial.RADF.CoreGui.IFeatureFactory> featureFactories = getRegisteredFeatureFactories();

			foreach (Spatial.RADF.CoreGui.IFeatureFactory factory in featureFactories)
			{
				// The callbacks are bound to this window's createFeatureWindow and create3DWindow,
				// so windows a plugin creates land in this window's panes.
				factory.Create(_mainRibbon,
							   new Spatial.RADF.CoreGui.CreateFeatureWindowCallback(createFeatureWindow),
							   new Spatial.RADF.CoreGui.CreateView3DWindowCallback(create3DWindow));
			}
		}

		/// <summary>
		/// Asks the plugin manager only for factories registered under the IFeatureFactory type and
		/// returns them as a new list. An empty list means createFeatures does nothing.
		/// </summary>
		private List<Spatial.RADF.CoreGui.IFeatureFactory> getRegisteredFeatureFactories()
		{
			List<Spatial.RADF.CoreGui.IFeatureFactory> factories = new List<Spatial.RADF.CoreGui.IFeatureFactory>();

			List<Spatial.RADF.Core.IPluginFactory> pluginFactories = Spatial.RADF.Core.PluginManager.Instance.GetFactories(typeof(Spatial.RADF.CoreGui.IFeatureFactory));

			foreach (Spatial.RADF.Core.IPluginFactory pluginFactory in pluginFactories)
			{
				// The as cast adds null for any entry that does not implement IFeatureFactory.
				factories.Add(pluginFactory as Spatial.RADF.CoreGui.IFeatureFactory);
			}

			return factories;
		}

		/// <summary>
		/// Runs after the first render, when the ribbon, panes and native window handle all exist.
		/// Configuration must precede plugins, plugins must precede features, and core
		/// initialisation follows features.
		/// </summary>
		protected override void OnContentRendered(EventArgs e)
		{
			base.OnContentRendered(e);
			// The facade manager is given the WPF facade factory before anything can ask it to
			// create a facade.
			facadeManager.Init(new Spatial.RADF.WPF.DocumentViewFacadeFactory());

			// Subscribed here rather than in the constructor; NewPart, NewAssembly and OpenFile
			// subscribe the same handler again when they run.
			viewHost.SelectionChanged += viewHost_SelectionChanged;

			// Create the config instance
			Spatial.RADF.Core.RadfConfig.Initialize();

			// Initialize Plugin
			loadPlugins();

			//Create Features
			createFeatures();

			// Core initialisation runs only after every feature factory has populated the ribbon.
			Spatial.RADF.Core.CoreManager.Instance.InitCore();

			// The setting is lowercased before comparison, so "True" or "TRUE" also minimise the
			// ribbon; any other value leaves it as XAML set it.
			if (Spatial.RADF.Core.RadfConfig.Instance.GetAppSettingString("RibbonMinimized").ToLower() == "true")
			{
				_mainRibbon.IsMinimized = true;
			}

			// Runs while eventsEnabled is still false. It is called directly rather than through
			// documentViewContainerManager_GuiUpdateRequested, which would return early.
			updateRibbonState();

			// From here on, view host selection changes and GUI update requests are processed.
			eventsEnabled = true;

			// The HWND exists only once the window is shown. The hook routes native messages to
			// WndProc for the 2D document and exit handling.
			HwndSource hWndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
			hWndSource.AddHook(WndProc);
		}

		/// <summary>
		/// Creates a docked feature pane with the given title, adds it to featureHost and selects
		/// it. The pane is returned so the calling feature factory can fill in its content.
		/// </summary>
		private System.Windows.Controls.ContentControl createFeatureWindow(string title)
		{
			AvalonDock.DockableContent content = new AvalonDock.DockableContent();
			content.Title = title;
			featureHost.Items.Add(content);
			featureHost.SelectedItem = content;
			return content;
		}

		/// <summary>
		/// Ignores selection changes in the feature pane until setup has enabled events.
		/// </summary>
		void featureHost_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{

			if (!eventsEnabled)
				return;
		}

		/// <summary>
		/// Creates a document view facade for an existing document container and shows it in the
		/// view host. Events are off so that the selection change from adding the facade does not
		/// run viewHost_SelectionChanged mid-creation.
		/// </summary>
		private System.Windows.Controls.ContentControl create3DWindow(string title, bool createViewport, Spatial.RADF.Core.UId docId)
		{
			Spatial.RADF.WPF.DocumentViewFacade facade = null;

			eventsEnabled = false;

			// The manager creates the facade for the given container id with the "RadfView" view
			// type; the as cast gives null if the result is not a WPF facade.
			facade = Spatial.RADF.Core.DocumentViewFacadeManager.Instance.CreateFacade(title, docId, "RadfView") as Spatial.RADF.WPF.DocumentViewFacade;

			// The facade is shown only when it has at least one view; otherwise it is still
			// returned but not added to the view host here.
			if (facade != null && facade.Views.Count > 0)
			{
				setFacade(facade, null);
			}
			// Events are re-enabled unconditionally, even when the caller had disabled them.
			// WndProc and OpenFileCommand therefore set the flag again themselves.
			eventsEnabled = true;
			return facade;
		}

		/// <summary>
		/// Handles facades the manager creates. The manager's previous current facade is passed
		/// along so the new one inherits its ribbon tab.
		/// </summary>
		void facadeManager_FacadeCreated(object sender, Spatial.RADF.Core.FacadeCreatedEventArgs e)
		{
			Spatial.RADF.WPF.DocumentViewFacade previousFacade = e.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;
			Spatial.RADF.WPF.DocumentViewFacade newFacade = e.Facade as Spatial.RADF.WPF.DocumentViewFacade;

			setFacade(newFacade, previousFacade);
		}

		/// <summary>
		/// Adds the facade to the view host once, selects it, assigns a ribbon tab and attaches its
		/// event handlers. A null newFacade does nothing.
		/// </summary>
		internal void setFacade(Spatial.RADF.WPF.DocumentViewFacade newFacade, Spatial.RADF.WPF.DocumentViewFacade previousFacade)
		{
			if (newFacade != null)
			{
				// The Contains check keeps a facade from appearing twice when both create3DWindow
				// and FacadeCreated call this method for the same facade.
				if (!ViewHost.Items.Contains(newFacade))
					ViewHost.Items.Add(newFacade);
				ViewHost.SelectedItem = newFacade;


				//set ribbon tab for new facade
				if (previousFacade != null)
				{
					// A new facade opened beside an existing one keeps the ribbon tab the user was
					// on.
					newFacade.RibbonTab = previousFacade.RibbonTab;
				}
				else
				{
					// With no previous facade, the first ribbon item is used; it must be a
					// RibbonTab or the cast throws InvalidCastException.
					newFacade.RibbonTab = (RibbonTab)_mainRibbon.Items[0];
				}

				// Each handler is removed before it is added, so repeated calls for the same
				// facade leave exactly one subscription per event.
				newFacade.Loaded -= sessionFacade_Loaded;
				newFacade.Loaded += sessionFacade_Loaded;
				newFacade.Unloaded -= sessionFacade_Unloaded;
				newFacade.Unloaded += sessionFacade_Unloaded;
				newFacade.SelectedChanged -= sessionFacade_SelectedChanged;
				newFacade.SelectedChanged += sessionFacade_SelectedChanged;
				newFacade.StateChanged -= sessionFacade_StateChanged;
				newFacade.StateChanged += sessionFacade_StateChanged;
			}
		}

		void sessionFacade_StateChanged(object sender, EventArgs e)
		{
			if (sender is Spatial.RADF.WPF.DocumentViewFacade)
			{
				AvalonDock.DockableContentState state = (sender as Spatial.RADF.WPF.DocumentViewFacade).State;
			}
		}

		/// <summary>
		/// Runs when a facade reports it was selected. GetFacadeIndex yields -1 for a facade the
		/// manager does not hold, and such facades are ignored.
		/// </summary>
		void sessionFacade_SelectedChanged(object sender, EventArgs e)
		{
			int index = facadeManager.GetFacadeIndex(sender as Spatial.RADF.Core.IDocumentViewFacade);
			// Only an actual change of current facade updates the ribbon, so reselecting the
			// current facade does nothing.
			if (facadeManager.CurrentIndex != index && index != -1)
			{
				facadeManager.CurrentIndex = index;

				// Restores the ribbon tab stored on the facade; facades without a stored tab leave
				// the ribbon selection unchanged.
				if (facadeManager.CurrentFacade != null &&
					(facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade).RibbonTab != null)
				{
					_mainRibbon.SelectedItem =
						(facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade).RibbonTab;
				}

				// Goes through the GUI update handler, so the ribbon toggles refresh only while
				// eventsEnabled is true.
				documentViewContainerManager_GuiUpdateRequested(this, EventArgs.Empty);
			}
		}

		void sessionFacade_Unloaded(object sender, System.Windows.RoutedEventArgs e)
		{

		}

		void sessionFacade_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{

		}

		/// <summary>
		/// Shows an open-file dialog with one filter entry for .hmf and .hsf files together and one
		/// for all files.
		/// </summary>
		void Load_File(object sender, System.Windows.RoutedEventArgs e)
		{
			System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

			openFileDialog.Title = "Load";
			openFileDialog.Filter = "HMF/HSF files (*.hmf, *.hsf)|*.hmf;*.hsf|All files (*.*)|*.*";

			openFileDialog.ShowDialog();
		}

		/// <summary>
		/// Exposes the facade manager to code outside this class; nested commands use the private
		/// field directly.
		/// </summary>
		internal Spatial.RADF.Core.DocumentViewFacadeManager FacadeManager
		{
			get { return facadeManager; }
		}

		/// <summary>
		/// Exposes the view host pane; setFacade adds facades through this property.
		/// </summary>
		internal AvalonDock.DocumentPane ViewHost
		{
			get { return this.viewHost; }
		}
		/// <summary>
		/// Maps a view host selection change to the facade manager's current index. The chosen
		/// index is passed to setCurrentFacade, and the event is marked handled only when that call
		/// succeeds.
		/// </summary>
		void viewHost_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			if (!eventsEnabled)
				return;

			int index = -1;
			int countOfAddedItems = e.AddedItems.Count;
			int countOfRemovedItems = e.RemovedItems.Count;

			// Item counts are never negative, so this branch runs whenever at least one item was
			// added, whether or not one was removed.
			if (countOfRemovedItems >= 0 && countOfAddedItems > 0) // Need to do this for considering the first case as well
			{
				// Only the first added item counts. If it is not a WPF facade, index stays -1.
				Spatial.RADF.Core.IDocumentViewFacade docFacade = e.AddedItems[0] as Spatial.RADF.WPF.DocumentViewFacade;

				if (docFacade != null)
				{
					index = Spatial.RADF.Core.DocumentViewFacadeManager.Instance.GetFacadeIndex(docFacade);
				}
			}
			else if (countOfRemovedItems > 0 && countOfAddedItems == 0)  //last content is removed
			{
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Warning: Unexpected EventArg", "Warning", System.Windows.Forms.MessageBoxButtons.OK);
			}

			// Example: with two facades, adding the second gives index 1, which is set as current,
			// and the event is handled.
			if (setCurrentFacade(index))
				e.Handled = true;
		}

		/// <summary>
		/// Makes the facade at index current and records the ribbon tab now selected on it. Returns
		/// false when the index cannot be applied.
		/// </summary>
		private bool setCurrentFacade(int index)
		{
			// Index -1 while facades still exist (a removal that added no item) keeps the current
			// facade. Index -1 with no facades left falls through and sets the current index to
			// -1.
			if (index == -1 && facadeManager.DocumentViewFacades.Count != 0) //last content is removed
			{
				return false;
			}
			else if (index >= facadeManager.DocumentViewFacades.Count)
			{
				// Example: with 3 facades, index 3 or more is rejected and nothing changes.
				return false;
			}

			// This is reached only with index -1 when no facades remain, or with a valid index
			// from 0 to Count - 1.
			facadeManager.CurrentIndex = index;

			Spatial.RADF.WPF.DocumentViewFacade currentFacade = facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

			if (currentFacade != null &&
				currentFacade.RibbonTab != null)
			{
				// Opposite direction to sessionFacade_SelectedChanged: here the ribbon's current
				// tab is stored on the facade rather than restored from it. This happens only if
				// the facade already has a tab.
				currentFacade.RibbonTab = (RibbonTab)_mainRibbon.SelectedItem;
				if (currentFacade.radfView != null)
				{
					currentFacade.radfView.RadfViewCli.OnActivateView(true);
				}
			}

			// Refreshes the ribbon toggles for the newly current facade.
			documentViewContainerManager_GuiUpdateRequested(this, EventArgs.Empty);

			return true;
		}

		/// <summary>
		/// The single entry point for GUI refresh requests; it does nothing while eventsEnabled is
		/// false, so refreshes during window creation are skipped.
		/// </summary>
		private void documentViewContainerManager_GuiUpdateRequested(object sender, EventArgs e)
		{
			if (!eventsEnabled)
				return;

			updateRibbonState();
		}

		/// <summary>
		/// Syncs the world-plane ribbon toggle with the current facade's 3D view settings. With no
		/// facade or no settings, the toggle is unchecked.
		/// </summary>
		private void updateRibbonState()
		{
			Spatial.RADF.WPF.DocumentViewFacade currentFacade = FacadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

			Spatial.RADF.Core.IView3DSetting view3DSetting = null;

			if (currentFacade != null)
				view3DSetting = currentFacade.View3DSetting;

			// When settings exist, the rendering mode is first copied from the live view, because
			// commands can change it without updating the settings object.
			if (view3DSetting != null)
			{
				//refresh current rendering mode in case it is changed by commands.
				view3DSetting.RenderingMode = currentFacade.radfView.GetRenderingMode();

				// Example: IsDisplayWorkPlane true checks the button; any other case, including a
				// missing facade, leaves it unchecked.
				if (view3DSetting.IsDisplayWorkPlane)
				{
					btnDisplayWorldPlane.IsChecked = true;
				}
				else
				{
					btnDisplayWorldPlane.IsChecked = false;
				}
			}
			else
			{
				btnDisplayWorldPlane.IsChecked = false;
			}
		}


		/// <summary>
		/// Window message hook added in OnContentRendered. It handles message 0x8001 by opening a
		/// 2D document file and message 0x8002 by running the native exit command.
		/// </summary>
		public IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			// The 2D document is exchanged through a fixed file name in the user's local
			// application data folder; a missing file shows an error box instead.
			if (msg == 0x8001)
			{
				string _2dfile = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + "_radf_2d_document.Radf2d";

				// While the document loads, a wait cursor is shown for the duration of the using
				// block, and events are disabled through the application's main window.
				if (File.Exists(_2dfile))
				{
					using (new Spatial.RADF.CoreGui.WaitCursor())
					{
						((MainWindow)System.Windows.Application.Current.MainWindow).eventsEnabled = false;

						// A new document container is created and the file is opened into its
						// document before a view exists for it.
						Spatial.RADF.Core.DocumentViewContainer docContainer = Spatial.RADF.Core.DocumentViewContainerManager.Instance.CreateDocumentViewContainer();
						(docContainer.Document as Spatial.RADF.WPF.RadfDoc).OpenDocument(_2dfile);

						// create3DWindow turns events back on internally, so the flag is cleared
						// again and set true only after the remaining steps.
						Spatial.RADF.WPF.DocumentViewFacade newFacade = ((MainWindow)System.Windows.Application.Current.MainWindow).create3DWindow("Part", true, docContainer.DocumentViewContainerId) as Spatial.RADF.WPF.DocumentViewFacade;

						// The new view is activated, switched to the "2ddocument" rendering mode
						// and its document marked modified; all three are skipped if the facade,
						// document or view is missing.
						if (newFacade != null && newFacade.radfDoc != null && newFacade.radfView != null)
						{
							newFacade.radfView.RadfViewCli.OnActivateView(true);
							newFacade.radfView.SetRenderingMode("2ddocument");
							newFacade.radfDoc.SetModified(true);
						}

						// The exchange file is deleted after loading, so the next 0x8001 message
						// will report it as not found unless a new one is written.
						File.Delete(_2dfile);
						((MainWindow)System.Windows.Application.Current.MainWindow).eventsEnabled = true;
					}
				}
				else
				{
					// Reached when message 0x8001 arrives but no exchange file exists.
					System.Windows.Forms.MessageBox.Show("Error: 2D File not found", "Warning", System.Windows.Forms.MessageBoxButtons.OK);
				}
			}
			// Exit command
            else if (msg == 0x8002)
            {
                // Message 0x8002 runs the native utility's exit command without touching the
                // window state.
                Spatial.RADF.WPF.RadfUtility.RadfUtilityExitCommand();
            }

            // handled is never set, so WPF continues normal processing for every message,
            // including the two handled here.
            return IntPtr.Zero;
        }

		/// <summary>
		/// Parses a CSV parameter file into columns, merges "_alter" columns into their base
		/// columns, and fills values encoded in each part number. It then binds the result to the
		/// grid and logs how long the load took. A null filename returns without any change.
		/// </summary>
		public void BravitroParaParse(string filename)
		{
			if (filename == null)
				return;

			// Times the whole parse; the elapsed milliseconds are written to the log at the end.
			System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
			stopWatch.Start();

			System.Collections.Hashtable paraPairs = new System.Collections.Hashtable();
			// ParseCsv returns the columns and also fills paraPairs, which maps a part-number key
			// prefix to a pair naming the target column in its _argument.
			List<TelsarexParaColumn> columns = CsvFileHelper.ParseCsv(filename, paraPairs);
			// The row count comes from the first column before any columns are moved. An empty
			// column list makes columns[0] throw ArgumentOutOfRangeException.
			int rowCount = columns[0]._value.Count;

			// Separate the alter columns from the parameter columns
			List<TelsarexParaColumn> alterColumns = new List<TelsarexParaColumn>();
			// Moves every column flagged as alter into a separate list. After RemoveAt the
			// following column shifts into position i, so i is decremented to check it next.
			for (int i = 0; i < columns.Count; i++)
			{
				if (columns[i]._alter)
				{
					alterColumns.Add(columns[i]);
					columns.RemoveAt(i);
					// Example: [a, b_alter, c_alter, d] removes b_alter at i = 1. i drops to 0,
					// the loop returns to 1, and c_alter, now at position 1, is checked too.
					i--;
				}
			}

			// Merge each alter column into the parameter column of the same name
			for (int i = 0; i < alterColumns.Count; i++)
			{
				// Strips the six characters of "_alter" from the header; for example "width_alter"
				// has alterPos 5 and becomes "width".
				string header = alterColumns[i]._header;
				int alterPos = header.IndexOf("_alter");
				// Headers without "_alter", or starting with it (position 0), are skipped. Having
				// already been removed above, such columns are dropped entirely.
				if (alterPos > 0)
				{
					header = header.Remove(alterPos, 6);
					alterColumns[i]._header = header;

					bool found = false;
					// Every non-alter column with the same header receives the alter flag and the
					// alter values of this column.
					for (int j = 0; j < columns.Count; j++)
					{
						if (!columns[j]._alter && header == columns[j]._header)
						{
							columns[j]._alter = true;
							columns[j]._altervalue = alterColumns[i]._altervalue;
							found = true;
						}
					}

					// An alter column with no matching base column is appended under its shortened
					// header and keeps its own alter flag.
					if (!found)
						columns.Add(alterColumns[i]);
				}
			}
			alterColumns.Clear();

			DataTable table = new DataTable();

			// Fill parameter values that are encoded in the part number
			foreach (TelsarexParaColumn column in columns)
			{
				// Only the "partnumber" column drives decoding. Each value is split on '-', and
				// each token is split at its first digit into a key prefix and a value.
				if (column._header == "partnumber")
				{
					for (int row = 0; row < column._value.Count; row++)
					{
						// Example: "AB-W120-H35" yields "AB" (no digit, skipped), "W120" (key "W",
						// value "120") and "H35" (key "H", value "35").
						foreach (string token in column._value[row].Split(new char[] { '-' }))
						{
							int digitPos = 0;
							bool hasDigit = false;
							// Finds the position of the first ASCII digit; tokens with no digit
							// are ignored.
							for (int k = 0; k < token.Length; k++)
							{
								if (token[k] >= '0' && token[k] <= '9')
								{
									hasDigit = true;
									digitPos = k;
									break;
								}
							}

							if (hasDigit)
							{
								string key = token.Substring(0, digitPos);
								string value = token.Substring(digitPos, token.Length - digitPos);
								// Keys missing from paraPairs are ignored. A known key writes the
								// value into every column whose header equals the pair's argument,
								// and into the pair itself.
								if (paraPairs.Contains(key))
								{
									TelsarexParaPair pair = (TelsarexParaPair)paraPairs[key];
									// Example: if "W" maps to a pair with argument "width", row r
									// of every "width" column becomes "120". This overrides
									// whatever the CSV held there.
									for (int k = 0; k < columns.Count; k++)
									{
										if (columns[k]._header == pair._argument)
										{
											columns[k]._value[row] = value;
											pair._value[row] = value;
										}
									}
								}
							}
						}
					}
				}
			}

			// One DataColumn per parameter column, named by its header; a repeated header makes
			// Columns.Add throw DuplicateNameException.
			foreach (TelsarexParaColumn column in columns)
			{
				DataColumn dataColumn = new DataColumn(column._header);
				table.Columns.Add(dataColumn);
			}

			// Every column's value list must hold at least rowCount entries, otherwise indexing
			// throws.
			for (int row = 0; row < rowCount; row++)
			{
				DataRow dataRow = table.NewRow();
				for (int col = 0; col < columns.Count; col++)
				{
					// Values are copied by position, so DataTable column col matches columns[col].
					dataRow[col] = columns[col]._value[row];
				}
				table.Rows.Add(dataRow);
			}

			// The column list is kept for dg_SelectionChanged, which reads alter data and specific
			// headers from it.
			theTable = columns;
			_customDataGrid.DataContext = table;

			stopWatch.Stop();
			TimeSpan elapsed = stopWatch.Elapsed;

			// Requires defaultDBFile to be set; all output paths are built relative to its
			// directory.
			FileInfo dbFile = new FileInfo(defaultDBFile);
			// Example: a database in <dir>\db gives <dir>\db\..\AGM-output\TEMP\timer.log.
			LogFile = dbFile.DirectoryName + "\\..\\AGM-output\\TEMP\\timer.log";
			// The same log path is handed to the native utility, so both sides can log to one
			// file.
			radf_cli.RadfUtilityCli.SetBravitroLogPath(LogFile);
			Logger.logging(LogFile, "Load Database " + dbFile.Name + " : " + elapsed.TotalMilliseconds.ToString() + "ms");
			Logger.logging(LogFile, "============================");
		}

		/// <summary>
		/// Closes the window only if every WPF facade agrees to close, then shuts down containers
		/// and plugins.
		/// </summary>
		private void RibbonWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bool canClose = true;

			// &= does not short-circuit, so every facade is asked to Close even after one has
			// refused.
			for (int i = 0; i < facadeManager.DocumentViewFacades.Count; i++)
			{
				Spatial.RADF.Core.IDocumentViewFacade docFacade = facadeManager.DocumentViewFacades[i];
				if (docFacade is Spatial.RADF.WPF.DocumentViewFacade)
				{
					// One refusal turns canClose false, and the window close is cancelled below.
					canClose &= (docFacade as Spatial.RADF.WPF.DocumentViewFacade).Close();
				}
			}

			if (canClose)
			{
				// Events are disabled before disposal, so selection changes raised while views go
				// away are ignored.
				e.Cancel = false;
				eventsEnabled = false;

				// Document containers are disposed before any plugin factory is terminated.
				Spatial.RADF.Core.DocumentViewContainerManager.Instance.Dispose();

				// Feature factories are terminated first.
				foreach (Spatial.RADF.Core.IPluginFactory factory in Spatial.RADF.Core.PluginManager.Instance.GetFactories(typeof(Spatial.RADF.CoreGui.IFeatureFactory)))
				{
					factory.Terminate();
				}

				// The second pass covers all plugin factories but skips feature factories, so none
				// is terminated twice.
				foreach (Spatial.RADF.Core.IPluginFactory factory in Spatial.RADF.Core.PluginManager.Instance.GetFactories(typeof(Spatial.RADF.Core.IPluginFactory)))
				{
					if (!(factory is Spatial.RADF.CoreGui.IFeatureFactory))
						factory.Terminate();
				}

				// Detaches from the singleton manager, so later facade creations no longer reach
				// this window.
				facadeManager.FacadeCreated -= facadeManager_FacadeCreated;
			}
			else
			{
				// Any refusal keeps the window open with its facades and plugins untouched.
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Builds a script for the selected grid row, writes it to the JS-generated folder, hands
		/// its path to the native side and runs it. It returns early without a current WPF facade,
		/// a grid, a database path, a bound table, parsed columns or a selected row.
		/// </summary>
		private void dg_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			Spatial.RADF.WPF.DocumentViewFacade currentDocFacade = Spatial.RADF.Core.DocumentViewFacadeManager.Instance.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;
			if (currentDocFacade == null)
				return;

			if (_customDataGrid == null)
				return;

			if (defaultDBFile == null)
				return;

			DataTable table = (DataTable)_customDataGrid.DataContext;
			if (table == null)
				return;

			List<TelsarexParaColumn> columns = theTable;
			if (columns == null)
				return;

			int columnCount = table.Columns.Count;
			int selectedIndex = _customDataGrid.SelectedIndex;
			// SelectedIndex is -1 when no row is selected.
			if (selectedIndex < 0)
				return;

			System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
			stopWatch.Start();

			// The part number names the script, SAT and export files. It stays null when no
			// "partnumber" column exists, in which case the file names start with ".".
			string partNumber = null;
			foreach (TelsarexParaColumn column in columns)
			{
				if (column._header == "partnumber")
					partNumber = column._value[selectedIndex];
			}

			FileInfo dbFile = new FileInfo(defaultDBFile);
			// Example: part number P1 and a database in <dir>\db give
			// <dir>\db\..\JS-generated\P1.js.
			string scriptFile = dbFile.DirectoryName + "\\..\\JS-generated\\" + partNumber + ".js";

			// Variable part
			string script = null;
			// Concatenating onto a null string treats null as empty in C#, so script starts as
			// just the section marker.
			script += "//variable\n";
			string variables = null;
			for (int i = 0; i < columnCount; i++)
			{
				string name = table.Columns[i].Caption;
				string value = table.Rows[selectedIndex].ItemArray[i].ToString();
				// Backslashes are doubled before quotes are escaped, so the backslash added for
				// each quote is not doubled again. Example: it's\a becomes it\'s\\a.
				value = value.Replace("\\", "\\\\").Replace("'", "\\'");
				// Each table column becomes a single-quoted string variable named by its caption;
				// for example width with 120 gives var width = '120';.
				variables = variables + "var " + name + " = '" + value + "';\n";
			}
			script += variables;

			// The template name comes from the "modelingTempletFileName" column of the selected
			// row.
			string templateName = null;
			foreach (TelsarexParaColumn column in columns)
			{
				if (column._header == "modelingTempletFileName")
					templateName = column._value[selectedIndex];
			}

			// Base part
			StreamReader reader = null;
			string line = null;
			script += "//base\n";
			string baseScript = null;
			DirectoryInfo baseDir = new DirectoryInfo(dbFile.DirectoryName + "\\..\\JS-base");
			// Only the first file matching "<template>.js" in JS-base is used. If none matches,
			// the base section holds only its marker.
			FileInfo[] baseFiles = baseDir.GetFiles(templateName + ".js");
			if (baseFiles.Length != 0)
			{
				reader = new StreamReader(baseFiles[0].FullName, Encoding.UTF8);
				while ((line = reader.ReadLine()) != null)
				{
					// LoadScript lines that mention Feature3D.js or Feature2D.js are replaced with
					// the absolute path of that library under JS-library; all other lines are
					// copied unchanged.
					if (line.StartsWith("AGM.Document.LoadScript"))
					{
						if (line.IndexOf("Feature3D.js") > 0)
						{
							string libraryPath = dbFile.DirectoryName + "\\..\\JS-library\\Feature3D.js";
							// Backslashes become forward slashes so the path can sit inside the
							// double-quoted script string without escaping.
							libraryPath = libraryPath.Replace("\\", "/");
							line = "AGM.Document.LoadScript(\"" + libraryPath + "\");";
						}
						else if (line.IndexOf("Feature2D.js") > 0)
						{
							string libraryPath = dbFile.DirectoryName + "\\..\\JS-library\\Feature2D.js";
							libraryPath = libraryPath.Replace("\\", "/");
							line = "AGM.Document.LoadScript(\"" + libraryPath + "\");";
						}
					}
					baseScript = baseScript + line + "\n";
				}
				reader.Close();
				script += baseScript;
			}

			// Alter part
			script += "//alter\n";
			string alterScript = null;
			DirectoryInfo alterDir = new DirectoryInfo(dbFile.DirectoryName + "\\..\\JS-alter");
			// Each alter column contributes at most one snippet file for the selected row.
			foreach (TelsarexParaColumn column in columns)
			{
				if (column._alter)
				{
					string alterValue = column._altervalue[selectedIndex];
					// Only alter values starting with 'C' select a snippet; empty values fail the
					// length check and are skipped.
					if (alterValue.Length > 0 && alterValue[0] == 'C')
					{
						// Example: column "width" with alter value "C2" loads JS-alter\width_C2.js
						// if it exists.
						string alterFileName = column._header + "_" + alterValue + ".js";
						FileInfo[] alterFiles = alterDir.GetFiles(alterFileName);
						if (alterFiles.Length != 0)
						{
							reader = new StreamReader(alterFiles[0].FullName, Encoding.UTF8);
							while ((line = reader.ReadLine()) != null)
							{
								alterScript = alterScript + line + "\n";
							}
							reader.Close();
						}
					}
				}
			}
			// With no snippets, alterScript is null and appending it adds nothing.
			script += alterScript;

			// Output part
			string satFile = dbFile.DirectoryName + "\\..\\AGM-output\\ACIS\\" + partNumber + ".sat";
			// Backslashes are doubled because the path is emitted inside a double-quoted script
			// string literal.
			satFile = satFile.Replace("\\", "\\\\");
			script = script + "AGM.Modelling.SaveSat(\"" + satFile + "\", 16);\n";

			// A second output line asks for an export into the AGM-output\STEP folder, named after
			// the part number.
			string exportFile = dbFile.DirectoryName + "\\..\\AGM-output\\STEP\\" + partNumber + ".dwg";
			exportFile = exportFile.Replace("\\", "\\\\");
			script = script + "AGM.Modelling.ExportFile(\"" + exportFile + "\");";

			// The script file is overwritten, not appended, and written as UTF-8.
			StreamWriter writer = new StreamWriter(scriptFile, false, Encoding.UTF8);
			writer.Write(script);
			writer.Close();

			// The native side is told which script file to run before the run command is issued.
			radf_cli.RadfUtilityCli.SetBravitroJScriptPath(scriptFile);

			stopWatch.Stop();
			TimeSpan parseTime = stopWatch.Elapsed;
			Logger.logging(LogFile, "Part Name : " + partNumber);
			Logger.logging(LogFile, "Parse Parameter : " + parseTime.TotalMilliseconds.ToString() + "ms");

			// The script runs only if the native status for cmd_run_telsarex_script reports it
			// executable; otherwise the file is written but not run.
			if (new radf_cli.RadfCommandStatusCli("cmd_run_telsarex_script").IsStatusExacutable())
			{
				// cmd_acis_reset_doc always runs before the script command. Only the script
				// command itself is timed.
				radf_cli.RadfUtilityCli.RunCommand("cmd_acis_reset_doc");

				System.Diagnostics.Stopwatch modelWatch = new System.Diagnostics.Stopwatch();
				modelWatch.Start();
				radf_cli.RadfUtilityCli.RunCommand("cmd_run_telsarex_script");
				modelWatch.Stop();

				TimeSpan modelTime = modelWatch.Elapsed;
				Logger.logging(LogFile, "Run Modelling : " + modelTime.TotalMilliseconds.ToString() + "ms");
				Logger.logging(LogFile, "---------------------------------------");

				// After modelling, the document tree is rebuilt and all views are refreshed so the
				// new model shows.
				currentDocFacade.radfDoc.RadfDocCli.BuildTree();
				currentDocFacade.radfDoc.RadfDocCli.RefreshViews();
			}
		}

		private void dg_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
		}

		#endregion //Method

		/// <summary>
		/// Holds one ICommand instance per ribbon action for the window's DataContext. Most
		/// commands keep the parent window to reach its facade manager, event flag and controls.
		/// </summary>
		public class CommandImpl
		{
			public LoadFileCommand cmdLoadFile { get; set; }
			public NewPartCommand cmdNewPart { get; set; }
            public NewAssemblyCommand cmdNewAssembly { get; set; }
			public OpenFileCommand cmdOpenFile { get; set; }
			public SaveFileCommand cmdSaveFile { get; set; }
			public ShowPropetyDialogCommand cmdShowPropertyDialog { get; set; }
			public ExitCammandCommand cmdExitCommand { get; set; }
			public AddPartCommand cmdAddPart { get; set; }
			public AddAssemblyCommand cmdAddAssembly { get; set; }
			public ZoomAllCommand cmdZoomAll { get; set; }
			public ZoomWindowCommand cmdZoomWindow { get; set; }
			public OnOffCommand cmdRenderModel { get; set; }
			public OnOffCommand cmdRenderPolygon { get; set; }
			public OnOffCommand cmdRenderRich { get; set; }
			public OnOffCuttingPlaneCommand cmdOnOffCuttingPlane { get; set; }
			public OnOffCommand cmdOnOffDisplayTree { get; set; }
			public OnOffDisplayWorldPlaneCommand cmdOnOffWorldPlane { get; set; }
			public UndoCommand cmdUndo { get; set; }
			public RedoCommand cmdRedo { get; set; }
			public ShowExtentCommand cmdShowExtent { get; set; }
			public ExitApplicationCommand cmdExitApp { get; set; }
			public ChangeCameraDirectionCommand cmdViewTop { get; set; }
			public ChangeCameraDirectionCommand cmdViewRight { get; set; }
			public ChangeCameraDirectionCommand cmdViewFront { get; set; }
			public ChangeCameraDirectionCommand cmdViewIso { get; set; }
			public OnOffPerspectiveCommand cmdOnOffPerspective { get; set; }

			/// <summary>
			/// Creates each command once. The OnOff and camera commands differ only by the native
			/// command id or view mode string they are given.
			/// </summary>
			public CommandImpl(MainWindow parent)
			{
				cmdLoadFile = new LoadFileCommand();
				cmdNewPart = new NewPartCommand(parent);
                cmdNewAssembly = new NewAssemblyCommand(parent);
				cmdOpenFile = new OpenFileCommand(parent);
				cmdSaveFile = new SaveFileCommand(parent);
				cmdShowPropertyDialog = new ShowPropetyDialogCommand(parent);
				cmdExitCommand = new ExitCammandCommand(parent);
				cmdAddPart = new AddPartCommand(parent);
				cmdAddAssembly = new AddAssemblyCommand(parent);
				cmdZoomAll = new ZoomAllCommand(parent);
				cmdZoomWindow = new ZoomWindowCommand();
				cmdRenderModel = new OnOffCommand("cmd_render_model");
				cmdRenderPolygon = new OnOffCommand("cmd_render_polygon");
				cmdRenderRich = new OnOffCommand("cmd_render_rich");
				cmdOnOffCuttingPlane = new OnOffCuttingPlaneCommand(parent);
				cmdOnOffDisplayTree = new OnOffCommand("cmd_onoff_view_tree", true);
				cmdOnOffWorldPlane = new OnOffDisplayWorldPlaneCommand(parent);
				cmdUndo = new UndoCommand(parent);
				cmdRedo = new RedoCommand(parent);
				cmdShowExtent = new ShowExtentCommand(parent);
				cmdExitApp = new ExitApplicationCommand(parent);
				cmdViewTop = new ChangeCameraDirectionCommand(parent, "View_Top");
				cmdViewRight = new ChangeCameraDirectionCommand(parent, "View_Right");
				cmdViewFront = new ChangeCameraDirectionCommand(parent, "View_Front");
				cmdViewIso = new ChangeCameraDirectionCommand(parent, "View_Isometric");

				cmdOnOffPerspective = new OnOffPerspectiveCommand(parent);
			}

			#region CommandImplentation

			/// <summary>
			/// Runs an arbitrary native command id, only when a current WPF facade exists.
			/// </summary>
			public class ExecuteCommand : System.Windows.Input.ICommand
			{
				public string m_CommandId;
				public ExecuteCommand(string CommandId)
				{
					m_CommandId = CommandId;
				}

				public bool CanExecute(object parameter)
				{
					new radf_cli.RadfCommandStatusCli(m_CommandId).IsStatusExacutable();
					return false;
				}

				public event EventHandler CanExecuteChanged
				{
					// CanExecuteChanged forwards to CommandManager.RequerySuggested, so WPF
					// re-evaluates CanExecute on its own input and focus requery cycle. Every
					// command below uses the same pattern.
					add { System.Windows.Input.CommandManager.RequerySuggested += value; }
					remove { System.Windows.Input.CommandManager.RequerySuggested -= value; }
				}

				public void Execute(object parameter)
				{
					Spatial.RADF.WPF.DocumentViewFacade currentDocFacade = Spatial.RADF.Core.DocumentViewFacadeManager.Instance.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;
					if (currentDocFacade == null)
						return;
					
					radf_cli.RadfUtilityCli.RunCommand(m_CommandId);
				}
			}

			/// <summary>
			/// Always enabled; shows an open-file dialog with an HMF/HSF filter.
			/// </summary>
			public class LoadFileCommand : System.Windows.Input.ICommand
			{
				public bool CanExecute(object parameter)
				{
					return true;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				public void Execute(object parameter)
				{
					System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

					openFileDialog.Title = "Load";
					openFileDialog.Filter = "HMF/HSF files (*.hmf, *.hsf)|*.hmf;*.hsf|All files (*.*)|*.*";

					openFileDialog.ShowDialog();
				}

			}

			/// <summary>
			/// Creates a new part document in a fresh container and shows it in a window titled
			/// "Part".
			/// </summary>
			public class NewPartCommand : System.Windows.Input.ICommand
			{
				public MainWindow m_Parent;
	            public NewPartCommand(MainWindow parent)
				{
					m_Parent = parent;                
				}
				public bool CanExecute(object parameter)
				{
					return true;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				public void Execute(object parameter)
				{
	                // Re-initialises the facade manager and subscribes the view host handler again
	                // each time the command runs.
	                m_Parent.facadeManager.Init(new Spatial.RADF.WPF.DocumentViewFacadeFactory());
	                m_Parent.viewHost.SelectionChanged += m_Parent.viewHost_SelectionChanged;

	                Spatial.RADF.Core.DocumentViewContainer docContainer = Spatial.RADF.Core.DocumentViewContainerManager.Instance.CreateDocumentViewContainer();
	                (docContainer.Document as Spatial.RADF.WPF.RadfDoc).NewPartDocument();
	                // create3DWindow handles showing the facade and the event flag; the ribbon
	                // toggles are refreshed afterwards.
	                m_Parent.create3DWindow("Part", true, docContainer.DocumentViewContainerId);

					m_Parent.updateRibbonState();
				}
			}

	        /// <summary>
	        /// Same sequence as NewPartCommand, but with an assembly document and a window titled
	        /// "Assembly".
	        /// </summary>
	        public class NewAssemblyCommand : System.Windows.Input.ICommand
	        {
	            public MainWindow m_Parent;
	            public NewAssemblyCommand(MainWindow parent)
	            {
	                m_Parent = parent;
	            }
	            public bool CanExecute(object parameter)
	            {
	                return true;
	            }

	            public event EventHandler CanExecuteChanged
	            {
	                add { CommandManager.RequerySuggested += value; }
	                remove { CommandManager.RequerySuggested -= value; }
	            }

	            public void Execute(object parameter)
	            {
	                m_Parent.facadeManager.Init(new Spatial.RADF.WPF.DocumentViewFacadeFactory());
	                m_Parent.viewHost.SelectionChanged += m_Parent.viewHost_SelectionChanged;

	                Spatial.RADF.Core.DocumentViewContainer docContainer = Spatial.RADF.Core.DocumentViewContainerManager.Instance.CreateDocumentViewContainer();
	                (docContainer.Document as Spatial.RADF.WPF.RadfDoc).NewAssemblyDocument();
	                m_Parent.create3DWindow("Assembly", true, docContainer.DocumentViewContainerId);

	                m_Parent.updateRibbonState();
	            }
	        }

			/// <summary>
			/// Zooms the current view to fit all content.
			/// </summary>
			public class ZoomAllCommand : System.Windows.Input.ICommand
			{
				protected MainWindow m_Parent;
				public ZoomAllCommand(MainWindow parent)
				{
					m_Parent = parent;
				}

				/// <summary>
				/// Enabled only when the current facade is a WPF facade with a view.
				/// </summary>
				public bool CanExecute(object parameter)
				{
					bool ok = false;
					Spatial.RADF.WPF.DocumentViewFacade currentFacade = m_Parent.facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

					if (currentFacade != null &&
						currentFacade.radfView != null)
					{
						ok = true;
					}

					return ok;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				/// <summary>
				/// Execute checks the event flag and the current facade again, because it can be
				/// invoked between requeries.
				/// </summary>
				public void Execute(object parameter)
				{
					if (m_Parent.eventsEnabled == false)
						return;

					if (m_Parent.facadeManager.CurrentFacade == null)
						return;

					Spatial.RADF.WPF.DocumentViewFacade currentFacade = m_Parent.facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

					if (currentFacade != null)
					{
						currentFacade.radfView.ZoomAll();
					}
				}
			}


			/// <summary>
			/// Starts the native interactive zoom-window command; it is enabled under the same view
			/// condition as ZoomAll.
			/// </summary>
			public class ZoomWindowCommand : System.Windows.Input.ICommand
			{
				public ZoomWindowCommand()
				{
				}

				public bool CanExecute(object parameter)
				{
					bool ok = false;
					Spatial.RADF.WPF.DocumentViewFacade currentFacade = Spatial.RADF.Core.DocumentViewFacadeManager.Instance.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

					if (currentFacade != null &&
						currentFacade.radfView != null)
					{
						ok = true;
					}

					return ok;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				public void Execute(object parameter)
				{
					radf_cli.RadfUtilityCli.RunCommand("cmd_zoom_window");
				}
			}

			/// <summary>
			/// Toggles a native on/off command and mirrors its state on the ribbon toggle button
			/// passed as the command parameter.
			/// </summary>
			public class OnOffCommand : System.Windows.Input.ICommand
			{
				protected string m_CommandId;
				protected bool m_bRefresh;
				/// <summary>
				/// bRefresh defaults to false; the display-tree command passes true, so the tree is
				/// rebuilt after toggling.
				/// </summary>
				public OnOffCommand(string CommandId, bool bRefresh = false)
				{
					m_CommandId = CommandId;
					m_bRefresh = bRefresh;
				}

				public bool CanExecute(object parameter)
				{
					
					radf_cli.RadfCommandStatusCli RadfCommandStatus = new radf_cli.RadfCommandStatusCli(m_CommandId);
					bool bExcutable = RadfCommandStatus.IsStatusExacutable();
					if (parameter != null)
					{
						// On each requery, the toggle's checked state is set from the native
						// status, so it follows changes made elsewhere.
						if (parameter is Microsoft.Windows.Controls.Ribbon.RibbonToggleButton)
						{
							bool bStatus = RadfCommandStatus.IsStatusOn();
							((Microsoft.Windows.Controls.Ribbon.RibbonToggleButton)parameter).IsChecked = bStatus;
						}
					}
					return bExcutable;
				}

				public event EventHandler CanExecuteChanged
				{
					add { System.Windows.Input.CommandManager.RequerySuggested += value; }
					remove { System.Windows.Input.CommandManager.RequerySuggested -= value; }
				}

				public void Execute(object parameter)
				{
					Spatial.RADF.WPF.DocumentViewFacade currentDocFacade = Spatial.RADF.Core.DocumentViewFacadeManager.Instance.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;
					if (currentDocFacade == null)
						return;

					radf_cli.RadfUtilityCli.RunCommand(m_CommandId);

					// With refresh enabled, the document tree is rebuilt and the views redrawn
					// after the command runs.
					if (m_bRefresh == true)
					{
						currentDocFacade.radfDoc.RadfDocCli.BuildTree();
						currentDocFacade.radfDoc.RadfDocCli.RefreshViews();
					}
				}
			}

			/// <summary>
			/// Always enabled; toggles the cutting plane on the current document and refreshes the
			/// ribbon toggles.
			/// </summary>
			public class OnOffCuttingPlaneCommand : System.Windows.Input.ICommand
			{
				MainWindow m_Parent;

				public OnOffCuttingPlaneCommand(MainWindow parent)
				{
					m_Parent = parent;
				}

				public bool CanExecute(object parameter)
				{
					return true;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				/// <summary>
				/// Does nothing while events are disabled or no facade is current.
				/// </summary>
				public void Execute(object parameter)
				{
					if (m_Parent.eventsEnabled == false)
						return;

					if (m_Parent.facadeManager.CurrentFacade == null)
						return;

					radf_cli.RadfUtilityCli.RunCommand("cmd_onoff_cutting_plane");

					m_Parent.updateRibbonState();
				}
			}

			/// <summary>
			/// Sets the current view's camera to the direction string given at construction, such
			/// as "View_Top".
			/// </summary>
			public class ChangeCameraDirectionCommand : System.Windows.Input.ICommand
			{
				MainWindow m_Parent;
				string m_CameraDirection;
				public ChangeCameraDirectionCommand(MainWindow parent, string CameraDirection)
				{
					m_Parent = parent;
					m_CameraDirection = CameraDirection;
				}

				public bool CanExecute(object parameter)
				{
					bool ok = false;
					Spatial.RADF.WPF.DocumentViewFacade currentFacade = Spatial.RADF.Core.DocumentViewFacadeManager.Instance.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

					if (currentFacade != null &&
						currentFacade.radfView != null)
					{
						ok = true;
					}

					return ok;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				/// <summary>
				/// Requires events enabled and a current facade; the camera string goes to
				/// SetViewMode unchanged.
				/// </summary>
				public void Execute(object parameter)
				{
					if (m_Parent.eventsEnabled == false)
						return;

					if (m_Parent.facadeManager.CurrentFacade == null)
						return;

					(m_Parent.facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade).radfView.SetViewMode(m_CameraDirection);

				}
			}

			/// <summary>
			/// Toggles display of the work plane in the current view.
			/// </summary>
			public class OnOffDisplayWorldPlaneCommand : System.Windows.Input.ICommand
			{
				MainWindow m_Parent;

				public OnOffDisplayWorldPlaneCommand(MainWindow parent)
				{
					m_Parent = parent;
				}

				public bool CanExecute(object parameter)
				{
					bool ok = false;
					Spatial.RADF.WPF.DocumentViewFacade currentFacade = Spatial.RADF.Core.DocumentViewFacadeManager.Instance.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

					if (currentFacade != null &&
						currentFacade.radfView != null)
					{
						ok = true;
					}
					// Refreshing the ribbon on every requery keeps the world-plane button in step
					// with the view settings.
					m_Parent.updateRibbonState();

					return ok;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				/// <summary>
				/// After toggling, updateRibbonState reads the new setting back to check or uncheck
				/// the button.
				/// </summary>
				public void Execute(object parameter)
				{
					if (m_Parent.eventsEnabled == false)
						return;

					if (m_Parent.facadeManager.CurrentFacade == null)
						return;

					Spatial.RADF.WPF.DocumentViewFacade currentFacade = m_Parent.facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;
					if (currentFacade != null)
					{
						currentFacade.radfView.DisplayWorkPlane();
						m_Parent.updateRibbonState();
					}
				}
			}

			/// <summary>
			/// Opens a part, assembly or 2D document chosen by the user, in a new window.
			/// </summary>
			public class OpenFileCommand : System.Windows.Input.ICommand
			{
				public MainWindow m_Parent;

				public OpenFileCommand(MainWindow parent)
				{
					m_Parent = parent;
				}
				public bool CanExecute(object parameter)
				{
					return true;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				/// <summary>
				/// Does nothing while events are disabled. Like NewPart, it re-initialises the
				/// facade manager and subscribes the view host handler again.
				/// </summary>
				public void Execute(object parameter)
				{
					if (m_Parent.eventsEnabled == false)
						return;

					m_Parent.facadeManager.Init(new Spatial.RADF.WPF.DocumentViewFacadeFactory());
					m_Parent.viewHost.SelectionChanged += m_Parent.viewHost_SelectionChanged;
					string _filename = null;
	                string _filter = "Radf Files (*.Radf*)|*.Radf*|RadfPart Files (*.RadfPart)|*.RadfPart|RadfAssembly Files (*.RadfAssembly)| *.RadfAssembly|All Files (*.*)|*.*";
					// The current directory is saved before the dialog and restored after it,
					// because file dialogs can change it.
					string currentPath = System.IO.Directory.GetCurrentDirectory();

					if (Spatial.RADF.CoreGui.GuiHelper.Instance.ShowOpenFileDialog("Open File", _filter, out _filename))
					{
	                    System.IO.Directory.SetCurrentDirectory(currentPath);
						using (new Spatial.RADF.CoreGui.WaitCursor())
						{
							// Events stay off while the document loads and its window is created;
							// they are turned back on inside the wait-cursor block.
							m_Parent.eventsEnabled = false;
							

							string outFileNameExt = null;
							// The native utility extracts the extension, which is lowercased so
							// the checks below ignore case; for example ".RadfPart" is treated as
							// ".radfpart".
							radf_cli.RadfUtilityCli.FindFileNameExtension(_filename, ref outFileNameExt);
							Spatial.RADF.Core.DocumentViewContainer docContainer = Spatial.RADF.Core.DocumentViewContainerManager.Instance.CreateDocumentViewContainer();
							(docContainer.Document as Spatial.RADF.WPF.RadfDoc).OpenDocument(_filename);


							if (outFileNameExt != null)
							{
								outFileNameExt = outFileNameExt.ToLower();
							}

							//Process
							if (outFileNameExt == ".radfpart")
							{
								// The extension picks the window title: "Part", "Assembly" or
								// "2D". Any other extension shows an unsupported-type warning.
								m_Parent.create3DWindow("Part", true, docContainer.DocumentViewContainerId);
							}
							else if (outFileNameExt == ".radfassembly")
							{
								m_Parent.create3DWindow("Assembly", true, docContainer.DocumentViewContainerId);
							}
							else if (outFileNameExt == ".radf2d")
							{
								// A 2D document reads back the facade the manager now reports as
								// current and switches its view to the "2ddocument" rendering
								// mode.
								m_Parent.create3DWindow("2D", true, docContainer.DocumentViewContainerId);
								Spatial.RADF.WPF.DocumentViewFacade currentFacade = m_Parent.facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;
								if (currentFacade != null && currentFacade.radfDoc != null)
								{
									currentFacade.radfView.SetRenderingMode("2ddocument");
								}
							}
							else
							{
								System.Windows.Forms.MessageBox.Show("This file type is not supported!", "Warning", System.Windows.Forms.MessageBoxButtons.OK);
							}

							m_Parent.eventsEnabled = true;
						}
					}

					// Runs whether or not a file was chosen: the current facade, if it has a
					// document, is zoomed to fit.
					Spatial.RADF.WPF.DocumentViewFacade currentFacade1 = m_Parent.facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

					if (currentFacade1 != null && currentFacade1.radfDoc != null)
					{
						currentFacade1.radfView.ZoomAll();
					}

					// The ribbon toggles are refreshed after every run, including a cancelled
					// dialog.
					m_Parent.updateRibbonState();

	            }
			}



			/// <summary>
			/// Saves the current document under a name the user picks. Every open view is
			/// pre-processed before the save and post-processed after it.
			/// </summary>
			public class SaveFileCommand : System.Windows.Input.ICommand
			{
				public MainWindow m_Parent;

				public SaveFileCommand(MainWindow parent)
				{
					m_Parent = parent;
				}

				/// <summary>
				/// Enabled only when the current WPF facade has a document.
				/// </summary>
				public bool CanExecute(object parameter)
				{
					bool ok = false;
					Spatial.RADF.WPF.DocumentViewFacade currentFacade = m_Parent.facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

					if (currentFacade != null &&
						currentFacade.radfDoc != null)
					{
						ok = true;
					}

					return ok;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				public void Execute(object parameter)
				{
					if (m_Parent.eventsEnabled == false)
						return;

					if (m_Parent.facadeManager.CurrentFacade == null)
						return;

					string filename = null;

					Spatial.RADF.WPF.DocumentViewFacade currentFacade = m_Parent.facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

					string filter = null;
					// The file filter comes from the current facade, so it matches the document
					// type.
					currentFacade.GetSaveFilterString(ref filter);

					string currentPath = System.IO.Directory.GetCurrentDirectory();	// Save current directory path to restore after executing save dialog.

					// The message box call must return true before the dialog is shown; &&
					// short-circuits, so a false result skips the save.
					if (currentFacade.radfDoc.ShowExitCommandMsgBox() &&
					    Spatial.RADF.CoreGui.GuiHelper.Instance.ShowSaveFileDialog("Save File", filter, ref filename))
					{
						System.IO.Directory.SetCurrentDirectory(currentPath);
						// Pre- and post-processing cover every view of every open facade, not only
						// the current one, and bracket the save.
						pre_process_before_save();
						currentFacade.radfDoc.SaveDocument(filename);
						post_process_after_save();
					}
				}

				/// <summary>
				/// Calls PreProcessBeforeSave on each view of each facade that is not closed; each
				/// view is cast to RadfView.
				/// </summary>
				private void pre_process_before_save()
				{
					if (m_Parent.facadeManager == null)
						return;

					foreach (Spatial.RADF.Core.IDocumentViewFacade docFacade in m_Parent.facadeManager.DocumentViewFacades)
					{
						if (!docFacade.IsClosed)
						{
							foreach (Spatial.RADF.Core.IView view in docFacade.Views)
							{
								(view as Spatial.RADF.WPF.RadfView).RadfViewCli.PreProcessBeforeSave();
							}
						}
					}
				}

				/// <summary>
				/// Mirrors pre_process_before_save with PostProcessAfterSave on the same set of
				/// views.
				/// </summary>
				private void post_process_after_save()
				{
					if (m_Parent.facadeManager == null)
						return;

					foreach (Spatial.RADF.Core.IDocumentViewFacade docFacade in m_Parent.facadeManager.DocumentViewFacades)
					{
						if (!docFacade.IsClosed)
						{
							foreach (Spatial.RADF.Core.IView view in docFacade.Views)
							{
								(view as Spatial.RADF.WPF.RadfView).RadfViewCli.PostProcessAfterSave();
							}
						}
					}
				}
			}

			/// <summary>
			/// Undoes the last edit of the current document.
			/// </summary>
			public class UndoCommand : System.Windows.Input.ICommand
			{
				public MainWindow m_Parent;

				public UndoCommand(MainWindow parent)
				{
					m_Parent = parent;
				}
				/// <summary>
				/// Enabled only when the current facade is not empty, has a document and that
				/// document reports something to undo.
				/// </summary>
				public bool CanExecute(object parameter)
				{
					bool ok = false;
					if (!m_Parent.facadeManager.CurrentFacadeIsEmpty())
					{
						Spatial.RADF.WPF.DocumentViewFacade currentFacade = m_Parent.facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

						if (currentFacade != null &&
							currentFacade.radfDoc != null)
						{
							ok = currentFacade.radfDoc.CanEditUndo();
						}
					}

					return ok;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				/// <summary>
				/// CanEditUndo is checked again at execution time before OnEditUndo runs.
				/// </summary>
				public void Execute(object parameter)
				{
					Spatial.RADF.WPF.DocumentViewFacade currentFacade = m_Parent.facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

					if (currentFacade != null && currentFacade.radfDoc.CanEditUndo())
					{
						currentFacade.radfDoc.OnEditUndo();
					}
				}
			}

			/// <summary>
			/// Redo counterpart of UndoCommand, using CanEditRedo and OnEditRedo under the same
			/// checks.
			/// </summary>
			public class RedoCommand : System.Windows.Input.ICommand
			{
				public MainWindow m_Parent;

				public RedoCommand(MainWindow parent)
				{
					m_Parent = parent;
				}
				public bool CanExecute(object parameter)
				{
					bool ok = false;
					if (!m_Parent.facadeManager.CurrentFacadeIsEmpty())
					{
						Spatial.RADF.WPF.DocumentViewFacade currentFacade = m_Parent.facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

						if (currentFacade != null &&
							currentFacade.radfDoc != null)
						{
							ok = currentFacade.radfDoc.CanEditRedo();
						}
					}

					return ok;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				public void Execute(object parameter)
				{
					Spatial.RADF.WPF.DocumentViewFacade currentFacade = m_Parent.facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

					if (currentFacade != null && currentFacade.radfDoc.CanEditRedo())
					{
						currentFacade.radfDoc.OnEditRedo();
					}
				}
			}

			/// <summary>
			/// Ends the native command in progress.
			/// </summary>
			public class ExitCammandCommand : System.Windows.Input.ICommand
			{
				public MainWindow m_Parent;

				public ExitCammandCommand(MainWindow parent)
				{
					m_Parent = parent;
				}
				/// <summary>
				/// Enabled only while the current document reports an active command.
				/// </summary>
				public bool CanExecute(object parameter)
				{
					bool ok = false;
					if (!m_Parent.facadeManager.CurrentFacadeIsEmpty())
					{
						Spatial.RADF.WPF.DocumentViewFacade currentFacade = m_Parent.facadeManager.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;

						if (currentFacade != null &&
							currentFacade.radfDoc != null)
						{
							ok = currentFacade.radfDoc.IsActiveCommand();
						}
					}

					return ok;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				public void Execute(object parameter)
				{
					radf_cli.RadfUtilityCli.ExitCommand();
				}
			}

			/// <summary>
			/// Adds a new part to the current document through the native command.
			/// </summary>
			public class AddPartCommand : System.Windows.Input.ICommand
			{
				public MainWindow m_Parent;

				public AddPartCommand(MainWindow parent)
				{
					m_Parent = parent;
				}
				/// <summary>
				/// Requires a non-empty current facade and an executable native status for
				/// cmd_add_new_part.
				/// </summary>
				public bool CanExecute(object parameter)
				{
					bool ok = false;
					if (!m_Parent.facadeManager.CurrentFacadeIsEmpty())
					{
						ok = new radf_cli.RadfCommandStatusCli("cmd_add_new_part").IsStatusExacutable();
					}

					return ok;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				/// <summary>
				/// After the command runs, the tree is rebuilt and the views refreshed so the new
				/// part shows.
				/// </summary>
				public void Execute(object parameter)
				{

					Spatial.RADF.WPF.DocumentViewFacade currentDocFacade = Spatial.RADF.Core.DocumentViewFacadeManager.Instance.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;
					if (currentDocFacade == null)
						return;

					radf_cli.RadfUtilityCli.RunCommand("cmd_add_new_part");

					currentDocFacade.radfDoc.RadfDocCli.BuildTree();
					currentDocFacade.radfDoc.RadfDocCli.RefreshViews();
				}
			}

			/// <summary>
			/// Same as AddPartCommand, using the cmd_add_new_assembly command id.
			/// </summary>
			public class AddAssemblyCommand : System.Windows.Input.ICommand
			{
				public MainWindow m_Parent;

				public AddAssemblyCommand(MainWindow parent)
				{
					m_Parent = parent;
				}
				public bool CanExecute(object parameter)
				{
					bool ok = false;
					if (!m_Parent.facadeManager.CurrentFacadeIsEmpty())
					{
						ok = new radf_cli.RadfCommandStatusCli("cmd_add_new_assembly").IsStatusExacutable();
					}

					return ok;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				public void Execute(object parameter)
				{

					Spatial.RADF.WPF.DocumentViewFacade currentDocFacade = Spatial.RADF.Core.DocumentViewFacadeManager.Instance.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;
					if (currentDocFacade == null)
						return;

					radf_cli.RadfUtilityCli.RunCommand("cmd_add_new_assembly");

					currentDocFacade.radfDoc.RadfDocCli.BuildTree();
					currentDocFacade.radfDoc.RadfDocCli.RefreshViews();
				}
			}

			/// <summary>
			/// Runs the native object-extent command when its status is executable, then rebuilds
			/// the tree and refreshes the views.
			/// </summary>
			public class ShowExtentCommand : System.Windows.Input.ICommand
			{
				public MainWindow m_Parent;

				public ShowExtentCommand(MainWindow parent)
				{
					m_Parent = parent;
				}
				public bool CanExecute(object parameter)
				{
					return new radf_cli.RadfCommandStatusCli("cmd_show_obj_extent").IsStatusExacutable();
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				public void Execute(object parameter)
				{

					Spatial.RADF.WPF.DocumentViewFacade currentDocFacade = Spatial.RADF.Core.DocumentViewFacadeManager.Instance.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;
					if (currentDocFacade == null)
						return;

					radf_cli.RadfUtilityCli.RunCommand("cmd_show_obj_extent");

					currentDocFacade.radfDoc.RadfDocCli.BuildTree();
					currentDocFacade.radfDoc.RadfDocCli.RefreshViews();
				}
			}

			/// <summary>
			/// Always enabled. Closing goes through RibbonWindow_Closing, which can cancel it if a
			/// facade refuses to close.
			/// </summary>
			public class ExitApplicationCommand : System.Windows.Input.ICommand
			{
				public MainWindow m_Parent;

				public ExitApplicationCommand(MainWindow parent)
				{
					m_Parent = parent;
				}
				public bool CanExecute(object parameter)
				{
					return true;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				public void Execute(object parameter)
				{
					m_Parent.Close();
				}
			}

			/// <summary>
			/// Shows the property grid pane again.
			/// </summary>
			public class ShowPropetyDialogCommand : System.Windows.Input.ICommand
			{
				public MainWindow m_Parent;

				public ShowPropetyDialogCommand(MainWindow parent)
				{
					m_Parent = parent;
				}
				/// <summary>
				/// Enabled only while the pane exists and is hidden, so the command greys out once
				/// the pane is visible.
				/// </summary>
				public bool CanExecute(object parameter)
				{
					bool ok = false;
					if (m_Parent.propertyGridHost != null &&
						m_Parent.propertyGridHost.State == AvalonDock.DockableContentState.Hidden)
						ok = true;
					return ok;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				public void Execute(object parameter)
				{
					m_Parent.propertyGridHost.Show();
				}
			}

			/// <summary>
			/// Toggles the native perspective mode on the current document.
			/// </summary>
			public class OnOffPerspectiveCommand : System.Windows.Input.ICommand
			{
				public MainWindow m_Parent;

				public OnOffPerspectiveCommand(MainWindow parent)
				{
					m_Parent = parent;
				}
				public bool CanExecute(object parameter)
				{
					radf_cli.RadfCommandStatusCli RadfCommandStatus = new radf_cli.RadfCommandStatusCli("cmd_onoff_perspective");

					bool bExcutable = RadfCommandStatus.IsStatusExacutable();
					bool bStatus = RadfCommandStatus.IsStatusOn();
					
					// On each requery, the perspective button is checked from the native status,
					// whatever the command parameter.
					m_Parent.btnPerspectiveMode.IsChecked = bStatus;
					
					return bExcutable;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				public void Execute(object parameter)
				{
					Spatial.RADF.WPF.DocumentViewFacade currentDocFacade = Spatial.RADF.Core.DocumentViewFacadeManager.Instance.CurrentFacade as Spatial.RADF.WPF.DocumentViewFacade;
					if (currentDocFacade == null)
						return;

					radf_cli.RadfUtilityCli.RunCommand("cmd_onoff_perspective");
				}
			}

			/// <summary>
			/// Opens a document by a fixed file name and shows it as a part or assembly window.
			/// </summary>
			public class OpenDocumentCommand : ICommand
			{
	            private MainWindow m_Parent;

				public OpenDocumentCommand(MainWindow parent)
				{
					m_Parent = parent;
				}

				public bool CanExecute(object parameter)
				{
					return true;
				}

				public event EventHandler CanExecuteChanged
				{
					add { CommandManager.RequerySuggested += value; }
					remove { CommandManager.RequerySuggested -= value; }
				}

				/// <summary>
				/// Requires events enabled and a current facade, unlike OpenFileCommand. It has no
				/// dialog and no 2D branch: only .radfpart and .radfassembly extensions get a
				/// window.
				/// </summary>
				public void Execute(object parameter)
				{
	                string _filename = "test";

	                if (m_Parent.eventsEnabled == false)
	                    return;

	                if (m_Parent.facadeManager.CurrentFacade == null)
	                    return;
	                // Events stay off while the document opens and its window is created, and are
	                // turned back on at the end.
	                m_Parent.eventsEnabled = false;

	                
	                string outFileNameExt = null;
	                radf_cli.RadfUtilityCli.FindFileNameExtension(_filename, ref outFileNameExt);
	                Spatial.RADF.Core.DocumentViewContainer docContainer = Spatial.RADF.Core.DocumentViewContainerManager.Instance.CreateDocumentViewContainer();
	                (docContainer.Document as Spatial.RADF.WPF.RadfDoc).OpenDocument(_filename);


	                if (outFileNameExt != null)
	                {
	                    outFileNameExt = outFileNameExt.ToLower();
	                }

	                //Process
	                if (outFileNameExt == ".radfpart")
	                {
	                    m_Parent.create3DWindow("Part", true, docContainer.DocumentViewContainerId);
	                }
	                else if (outFileNameExt == ".radfassembly")
	                {
	                    m_Parent.create3DWindow("Assembly", true, docContainer.DocumentViewContainerId);
	                }
	                else
	                {
	                    System.Windows.Forms.MessageBox.Show("This file type is not supported!", "Warning", System.Windows.Forms.MessageBoxButtons.OK);
	                }

	                m_Parent.eventsEnabled = true;
				}
			}

			#endregion // CommandImplentation
		}
    }
}
