using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Reflection;

using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinExplorerBar;
using Keys = System.Windows.Forms.Keys;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
	/// <summary>
	/// Abstracts away all UltraWinToolbars dependency of the database application.
	/// </summary>
	/// <remarks>
	/// According to UltraToolbarsManager documentation, DockWithinContainer property specify the control
	/// to which our toolbars should be docking. The default value is the MdiParent of the root form.
	/// (Otherwise, the control passed to the constructor). But for our purpose, we always need to set
	/// this property explicitly.
	/// IsMdiContainer issue: If the form hosting the ultratoolbar is MDI parent, there is another
	/// problem. UltraWinToolbar 9.2 does not recalculate the layout when a child form window gets
	/// maximized. Still not figure out the solution about this. As workaround, mark the DataAnalysis
	/// primary form not as MDI parent, and create a MDI form for children forms. This will, however,
	/// change the user perception of the UI.
	/// Also, tooltips appear on the tools will become larger when the UI runs under high-DPI systems.
	/// Override the backgound color for color key applications (at least display-independent color
	/// is used).
	/// </remarks>
	public abstract class ToolbarsManagerBase : IDisposable, ISupportInitialize,
		IToolbarsManager, IMessageFilter
	{
		#region Variables

		const string CatEnter = "[ENTER] ToolbarsManagerBase";
		const string CatFinish = "[FINISH] ToolbarsManagerBase";
		const string CatError = "[ERROR] ToolbarsManagerBase";
		const string CatVerbose = "[VERBOSE] ToolbarsManagerBase";

		internal const string EmptyImage = "*Empty*";

		InitState m_initState = InitState.Idle;

		// Pane ID string vs. UltraToolbarsManagerWrap instance
		Dictionary<string, UltraToolbarsManagerWrap> m_managerWraps
			= new Dictionary<string, UltraToolbarsManagerWrap>();
		// Tool Id string vs. tool category string. This allows an indirect way to referring tool
		// handlers.
		Dictionary<string, string> m_toolCategoryMap
			= new Dictionary<string, string>();
		// Category string vs. tool handler instance.
		Dictionary<string, ToolHandlerBase> m_categoryHandlers
			= new Dictionary<string, ToolHandlerBase>();
		// Tool Id string vs. tool handler instance.
		Dictionary<string, ToolHandlerBase> m_toolHandlers
			= new Dictionary<string, ToolHandlerBase>();
		ResourceManager m_resourceMgr;
		ImageList m_imageListSmall = new ImageList();
		internal ImageList ImageListSmall { get { return m_imageListSmall; } }
		ImageList m_imageListLarge = new ImageList();
		internal ImageList ImageListLarge { get { return m_imageListLarge; } }
		Dictionary<string, EventHandlerList> m_toolEventHandlers
			= new Dictionary<string, EventHandlerList>();
		bool m_customizable;
		ToolbarStyle m_toolbarStyle = ToolbarStyle.Office2007;

		/// <summary>
		/// If this member is not null, the client has opened an ExplorerBar.
		/// An ExplorerBar is just a Windows.Forms.UserControl, it can be put
		/// anywhere inside the container passed to the constructor.
		/// ExplorerBarGroup is not inherit from ToolBase, so all the buisness around
		/// ToolBase that regarded here shouldn't apply to ExplorerBar related buisness.
		/// No matter those business are handled by ExplorerBar or ourselves.
		/// </summary>
		List<UltraExplorerBar> m_explorerBars = null;

		// Pre-allocated states for ordinary tools
		ToolState m_toolState;
		PopupMenuToolState m_popupToolState;
		ComboBoxToolState m_comboBoxToolState;
		TextBoxToolState m_textBoxToolState;
		CheckToolState m_checkToolState;

		#endregion //Variables

		#region Constructor/Destructor

		/// <summary>
		/// ToolbarsManagerBase is designed to work without drag-dock style toolbars
		/// across different screens. At this moment there is no way to change from
		/// multi-PaneWrap mode to single-PaneWrap mode, since the paneId will be used
		/// to identify toolbars.
		/// </summary>
		protected ToolbarsManagerBase()
		{
			// Used as the transparent color of both image lists. The empty image below is filled
			// with it so that it draws nothing.
			Color magenta = Color.FromArgb(255, 0xFF, 0x00, 0xFF);

			// Initialize the image lists
			m_imageListSmall.ColorDepth = ColorDepth.Depth32Bit;
			m_imageListSmall.ImageSize = new Size(16, 16);
			m_imageListSmall.TransparentColor = magenta;
			m_imageListLarge.ColorDepth = ColorDepth.Depth32Bit;
			m_imageListLarge.ImageSize = new Size(32, 32);
			m_imageListLarge.TransparentColor = magenta;

			// Create an empty image as the 0-based index image.
			Bitmap b = new Bitmap(m_imageListSmall.ImageSize.Width, m_imageListSmall.ImageSize.Height);
			using (Graphics g = Graphics.FromImage(b))
			using (Brush bk = new SolidBrush(m_imageListSmall.TransparentColor))
			{
				g.FillRectangle(bk, 0, 0, b.Width, b.Height);
				// Added before any other image, so the "*Empty*" entry takes index 0 of the small
				// list. The large list has no such entry.
				m_imageListSmall.Images.Add(EmptyImage, b);
			}

			// Register this object to listen to the shortcut keystrokes
			Application.AddMessageFilter(this);
		}

		~ToolbarsManagerBase()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only the disposing path removes the message filter. While it stays registered,
			// Application holds a reference to this object. After disposal the dictionaries are
			// null, so members that use them throw NullReferenceException.
			if (disposing)
			{
				// remove this object from listen to the shortcut keystrokes
				Application.RemoveMessageFilter(this);

				if (m_managerWraps != null)
				{
					foreach (UltraToolbarsManagerWrap w in m_managerWraps.Values)
						w.Dispose();
					m_managerWraps.Clear();
					m_managerWraps = null;
				}
				if (m_toolCategoryMap != null)
				{
					m_toolCategoryMap.Clear();
					m_toolCategoryMap = null;
				}
				if (m_categoryHandlers != null)
				{
					foreach (ToolHandlerBase cth in m_categoryHandlers.Values)
						cth.Dispose();
					m_categoryHandlers.Clear();
					m_categoryHandlers = null;
				}
				if (m_toolHandlers != null)
				{
					foreach (ToolHandlerBase th in m_toolHandlers.Values)
						th.Dispose();
					m_toolHandlers.Clear();
					m_toolHandlers = null;
				}
				if (m_toolCategoryMap != null)
				{
					m_toolCategoryMap.Clear();
					m_toolCategoryMap = null;
				}
				if (m_imageListSmall != null)
				{
					m_imageListSmall.Dispose();
					m_imageListSmall = null;
				}
				if (m_imageListLarge != null)
				{
					m_imageListLarge.Dispose();
					m_imageListLarge = null;
				}
				if (m_toolEventHandlers != null)
				{
					foreach (EventHandlerList evt in m_toolEventHandlers.Values)
						evt.Dispose();
					m_toolEventHandlers.Clear();
				}
			}
		}

		#endregion Constructor/Destructor

		#region ISupportInitialize Members

		/// <summary>
		/// Only wraps that exist at this moment receive BeginInit and EndInit.
		/// </summary>
		public void BeginInit()
		{
			m_initState = InitState.Initializing;

			// Init all UltraToolbarManagerWrap
			foreach (UltraToolbarsManagerWrap w in m_managerWraps.Values)
				w.BeginInit();
		}

		public void EndInit()
		{
			m_initState = InitState.Initialized;

			// Init all UltraToolbarManagerWrap
			foreach (UltraToolbarsManagerWrap w in m_managerWraps.Values)
				w.EndInit();
		}

		#endregion ISupportInitialize Members

		#region IToolbarsManager Members

		/// <summary>Gets / Sets whether the UI is customizable.</summary>
		public bool Customizable
		{
			get { return m_customizable; }
			set
			{
				// ~0 sets every flag of RuntimeCustomizationOptions, and 0 sets none.
				m_customizable = value;
				// Update the managers excplicitly
				foreach (UltraToolbarsManagerWrap w in m_managerWraps.Values)
				{
					// All customization options, or none
					w.RuntimeCustomizationOptions = m_customizable
						? ~(RuntimeCustomizationOptions)0
						: 0;
					w.ShowQuickCustomizeButton = m_customizable;
				}
			}
		}

		public ToolbarStyle ToolbarStyle
		{
			get { return m_toolbarStyle; }
			set
			{
				// Applies to existing panes. Panes added later take m_toolbarStyle in AddPane.
				foreach (UltraToolbarsManagerWrap w in m_managerWraps.Values)
					w.Style = value;
				m_toolbarStyle = value;
			}
		}

		/// <summary>
		/// The new wrap copies the current Customizable and ToolbarStyle settings. An existing
		/// paneId is overwritten in the map, and the wrap it held is disposed.
		/// </summary>
		public void AddPane(string paneId, Control control)
		{
			UltraToolbarsManagerWrap w = new UltraToolbarsManagerWrap(this);
			w.DockWithinContainer = control;
			// All customization options, or none
			w.RuntimeCustomizationOptions = m_customizable
				? ~(RuntimeCustomizationOptions)0
				: 0;
			w.ShowQuickCustomizeButton = m_customizable;
			w.ImageListSmall = m_imageListSmall;
			w.Style = m_toolbarStyle;

			// This method can be called when new pane is added for various purposes.
			// If the panel Id exiss, the control visibility bridge holder would be
			// renewed with the new UI component.
			UltraToolbarsManagerWrap old;
			if (m_managerWraps.TryGetValue(paneId, out old))
				old.Dispose();
			m_managerWraps[paneId] = w;
		}

		public void AddTool(ToolDefinitionBase definition)
		{
			if (definition != null)
				definition.AddTo(this);
		}

		/// <summary>
		/// Removes the tool from every pane that has it. An unknown id does nothing.
		/// </summary>
		public void RemoveTool(string id)
		{
			foreach (UltraToolbarsManagerWrap w in m_managerWraps.Values)
			{
				if (w.Tools.Exists(id))
					w.Tools.Remove(w.Tools[id]);
			}
		}

		public bool ContainsCategoryHandler(string id)
		{
			return m_categoryHandlers.ContainsKey(id);
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException when the category is already registered.
		/// </summary>
		public void AddCategoryHandler(CategoryToolHandler handler)
		{
			m_categoryHandlers.Add(handler.Category, handler);
		}

		public void RemoveCategoryHandler(string id)
		{
			if (m_categoryHandlers.ContainsKey(id))
				m_categoryHandlers.Remove(id);
		}

		public bool ContainsToolHandler(string id)
		{
			return m_toolHandlers.ContainsKey(id);
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException when the id is already registered.
		/// </summary>
		public void AddToolHandler(ToolHandler handler)
		{
			m_toolHandlers.Add(handler.Id, handler);
		}

		/// <summary>
		/// Toolbar active tools are checked first, in dictionary enumeration order. Otherwise the
		/// cursor is hit-tested inside the first non-null pane container met. An item key is
		/// returned only when the deepest visible control under the cursor is an UltraExplorerBar.
		/// </summary>
		public string ActiveToolId
		{
			get
			{
				// Get toolbar state
				Control c = null;
				foreach (UltraToolbarsManagerWrap w in m_managerWraps.Values)
				{
					if (c == null)
						c = w.DockWithinContainer;
					if (w.ActiveTool != null)
						return w.ActiveTool.Key;
				}

				// Get explorer bar state
				Point p = Cursor.Position;
				Control c1 = c != null ? c.GetChildAtPoint(c.PointToClient(p), GetChildAtPointSkip.Invisible) : null;
				UltraExplorerBar ebar = null;
				Control cTemp = c1;
				// Descends until GetChildAtPoint finds nothing. cTemp keeps the deepest control
				// hit.
				while (c1 != null)
				{
					c1 = c1.GetChildAtPoint(c1.PointToClient(p), GetChildAtPointSkip.Invisible);
					if (c1 != null)
						cTemp = c1;
				}
				ebar = cTemp as UltraExplorerBar;

				// Not yet. Use the mouse position to identify.
				if (ebar != null)
				{
					UltraExplorerBarItem item = ebar.ItemFromPoint(ebar.PointToClient(p));
					if (item != null)
						return item.Key;
				}

				return null;
			}
		}

		public void SetPaneControl(string paneId, Control control)
		{
			m_managerWraps[paneId].DockWithinContainer = control;
		}

		/// <summary>
		/// Iterates keyboard event and find the tool id by keyboard shortcut.
		/// </summary>
		/// <param name="sc"></param>
		/// <returns></returns>
		public string FindToolByShortcut(Shortcut sc)
		{
			foreach (UltraToolbarsManagerWrap w in m_managerWraps.Values)
			{
				foreach (ToolBase t in w.Tools)
				{
					if (t.ShortcutResolved == sc)
						return t.Key;
				}
			}
			return null;
		}

		public void SetupExplorerBar(UltraExplorerBar explorerBar,
			ExplorerBarDefinition definition, ResourceManager resourceMgr)
		{
			// Create explorer bar group recursively
			m_resourceMgr = resourceMgr;	// Lend this value to the sub-tree
			explorerBar.ImageListSmall = m_imageListSmall;
			explorerBar.ImageListLarge = m_imageListLarge;

			if (definition.Groups != null)
			{
				foreach (ExplorerBarGroup egd in definition.Groups)
				{
					// The group key is the definition id, which OnExplorerBarGroupClick uses to
					// look up the tool.
					UltraExplorerBarGroup group = new _Group(egd.Id);

					explorerBar.Groups.Add(group);
					egd.SetupGroup(this, group);

					// Create tool/category mapper
					if (egd.Tools != null)
					{
						foreach (ToolDefinitionBase td in egd.Tools)
						{
							td.AddTo(this);		// Order matters
							td.AddTo(this, group);
						}
					}
				}
			}

			// OK, Collect this explorer bar
			if (m_explorerBars == null)
				m_explorerBars = new List<UltraExplorerBar>();
			m_explorerBars.Add(explorerBar);

			// Listen to disposed event so that we can remove this explorerBar from our
			// collection later on.
			explorerBar.Disposed += OnExplorerBarDisposed;
			explorerBar.GroupClick += OnExplorerBarGroupClick;
			explorerBar.ItemClick += OnExplorerBarItemClick;
			explorerBar.ItemCheckStateChanging += OnExplorerBarItemStateChanging;

			m_resourceMgr = null;			// Recover the variable
		}

		/// <summary>
		/// Groups and items resolve through GetTool, which searches toolbar tools only. A click
		/// therefore runs something only if a toolbar tool with the same key exists in some pane.
		/// </summary>
		void OnExplorerBarGroupClick(object sender, GroupEventArgs e)
		{
			IToolState t = GetTool(e.Group.Key);
			if (t != null)
				OnToolClick(t);
		}

		void OnExplorerBarDisposed(object sender, EventArgs e)
		{
			UltraExplorerBar explorerBar = sender as UltraExplorerBar;
			if (explorerBar != null)
			{
				explorerBar.Disposed -= OnExplorerBarDisposed;
				explorerBar.ItemClick -= OnExplorerBarItemClick;
				explorerBar.ItemCheckStateChanging -= OnExplorerBarItemStateChanging;
				m_explorerBars.Remove(explorerBar);
				if (m_explorerBars.Count == 0)
					m_explorerBars = null;
			}
		}

		void OnExplorerBarItemClick(object sender, ItemEventArgs e)
		{
			IToolState t = GetTool(e.Item.Key);
			if (t != null)
				OnToolClick(t);
		}

		/// <summary>
		/// A check-state change goes through the same click path, so it executes the tool.
		/// </summary>
		void OnExplorerBarItemStateChanging(object sender, CancelableItemEventArgs e)
		{
			IToolState t = GetTool(e.Item.Key);
			if (t != null)
				OnToolClick(t);
		}

		/// <summary>
		/// Sets up the toolbars and any possible six model panels.
		/// </summary>
		/// <param name="definitions"></param>
		/// <param name="assembly"></param>
		/// <param name="resourceMgr"></param>
		public void SetupToolbars(ToolDefinitions definitions, Assembly assembly, ResourceManager resourceMgr)
		{
			if (definitions == null)
				throw new ArgumentNullException("definitions");

			// Load Handler
			m_resourceMgr = resourceMgr;	// Lend this value to the sub-tree
			if (definitions.CategoryToolHandlers != null)
			{
				foreach (CategoryToolHandler cth in definitions.CategoryToolHandlers)
				{
					cth.Assembly = assembly;
					AddCategoryHandler(cth);
				}
			}
			if (definitions.ToolHandlers != null)
			{
				foreach (ToolHandler th in definitions.ToolHandlers)
				{
					th.Assembly = assembly;
					AddToolHandler(th);
				}
			}

			// Load Toolbars
			if (definitions.Toolbars != null)
			{
				foreach (ToolbarDefinition t in definitions.Toolbars)
					t.AddTo(this);
			}

			// Load Menus
			if (definitions.ContextMenus != null)
			{
				foreach (MenuDefinition m in definitions.ContextMenus)
					m.AddTo(this);
			}

			m_resourceMgr = null;		// Recover the variable
		}

		/// <summary>
		/// A toolbar is skipped when it is hidden, when its docking container is hidden, or when
		/// that container's direct parent is hidden. Only one parent level is checked.
		/// </summary>
		public void UpdateToolbarsStates()
		{
			// ToolbarsManagers
			foreach (UltraToolbarsManagerWrap w in m_managerWraps.Values)
			{
				foreach (UltraToolbar tb in w.Toolbars)
				{
					// Do not waste time on invisible toolbars. Session#30856
					if (!tb.Visible)
						continue;

					// Get the control being docked within for the toolbar.
					Control c = tb.ToolbarsManager.DockWithinContainer;

					// Beware we don't look at any screen invisible toolbar.
					if (c != null && !c.Visible)
						continue;

					// Hash all the MDI child. Otherwise, we will spend a lot of time to check a
					// potential large number of tool state. We only need to do this if the current
					// control is visible.
					c = c != null ? c.Parent : null;
					if (c != null && !c.Visible)
						continue;

					UpdateToolStates(tb.Tools);
				}
			}

			// Explorer bars
			if (m_explorerBars != null)
			{
				foreach (UltraExplorerBar e in m_explorerBars)
				{
					// Do not waste time on invisible explorer bar - Session#30856
					if (!e.Visible)
						continue;

					foreach (UltraExplorerBarGroup g in e.Groups)
					{
						foreach (UltraExplorerBarItem i in g.Items)
						{
							// don't bother item being set as label. Session#30856
							if (i.Settings.Style == ItemStyle.Label)
								continue;

							// Each item gets its own state object, and Item is cleared afterwards
							// to drop the reference.
							ExplorerBarItemState s = new ExplorerBarItemState();
							s.Item = i;
							ToolHandlerBase h = GetHandler(i.Key);
							if (h == null)
								Trace.WriteLineIf(ts.TraceError, "ToolHandler not found: " + s.Id, CatError);
							else
								UpdateToolState(s, h);
							s.Item = null;
						}
					}
				}
			}
		}

		public IToolbar GetToolbar(string pane, string id)
		{
			// Wraps the toolbar in a new ToolbarImpl on each call. An unknown pane or toolbar
			// gives null.
			return (m_managerWraps.ContainsKey(pane) && m_managerWraps[pane].Toolbars.Exists(id))
				? new ToolbarImpl(m_managerWraps[pane].Toolbars[id]) : null;
		}

		/// <summary>
		/// Returns a new state object on each call, so callers may keep it. GetToolState instead
		/// reuses one shared instance per tool type. Only toolbar tools are searched, and the first
		/// pane that has the id wins.
		/// </summary>
		public IToolState GetTool(string id)
		{
			foreach (UltraToolbarsManagerWrap w in m_managerWraps.Values)
			{
				if (w.Tools.Exists(id))
					return CreateToolState(w.Tools[id]);
			}
			return null;
		}

		public string[] GetPaneIds()
		{
			List<string> names = new List<string>(m_managerWraps.Keys);
			return names.ToArray();
		}

		public string[] GetToolbarIds(string paneId)
		{
			if (m_managerWraps.ContainsKey(paneId))
			{
				List<string> names = new List<string>();
				foreach (UltraToolbar t in m_managerWraps[paneId].Toolbars)
					names.Add(t.Key);
				return names.ToArray();
			}
			return new string[0];
		}

		/// <summary>
		/// Loads the layout UI state binary from the disk. The file name is the xml
		/// file name + 'PaneId'.
		/// </summary>
		/// <param name="path"></param>
		public void LoadState(string path)
		{
			if (Directory.Exists(path))
			{
				foreach (string paneId in m_managerWraps.Keys)
				{
					StringBuilder pathNameBuilder = new StringBuilder(path);
					pathNameBuilder.Append(Path.DirectorySeparatorChar);
					pathNameBuilder.Append(paneId);

					if (File.Exists(pathNameBuilder.ToString()))
					{
						m_managerWraps[paneId].LoadFromBinary(pathNameBuilder.ToString());

						// Workaround - the loaded state erases the root tools state.
						foreach (ToolBase t in m_managerWraps[paneId].Tools)
							t.SharedProps.Enabled = true;
					}
				}
			}

			// Restore back the customizing options
			Customizable = m_customizable;
		}

		/// <summary>
		/// Saves the layout UI state binary to the disk. The file name is the xml file name + 'PaneId'.
		/// </summary>
		/// <param name="path"></param>
		public void SaveState(string path)
		{
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);

			foreach (string paneId in m_managerWraps.Keys)
			{
				StringBuilder pathNameBuilder = new StringBuilder(path);
				pathNameBuilder.Append(Path.DirectorySeparatorChar);
				pathNameBuilder.Append(paneId);
				using (Stream sw = new FileStream(pathNameBuilder.ToString(),
					FileMode.OpenOrCreate, FileAccess.Write))
				{
					// OpenOrCreate keeps the old bytes. Truncating stops a shorter layout from
					// leaving the tail of a longer previous file.
					sw.SetLength(0);
					m_managerWraps[paneId].SaveAsBinary(sw, true);
				}
			}
		}
		#endregion // IToolbarsManager Members

		#region Exposed Event

		event CancelEventHandler m_toolExecuting;
		/// <summary>
		/// Fired before executing the tool in OnToolClick handler. A cancel
		/// value can be passed back to the caller to abort the execution.
		/// </summary>
		public event CancelEventHandler ToolExecuting
		{
			add { m_toolExecuting += value; }
			remove { m_toolExecuting -= value; }
		}

		/// <summary>
		/// Override this method to add extra functionality. For example, to
		/// check some condition, to show up a progress window, or a modal dialog.
		/// Derived class can cast the CancelEventArgs.Cancel into True in OnToolEcecuting
		/// so that the tool will not perform execution.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnToolExecuting(CancelEventArgs e)
		{
			Trace.WriteLineIf(ts.TraceEnterFinish, "OnToolExecuting", CatEnter);

			if (m_toolExecuting != null)
				m_toolExecuting(this, e);

			Trace.WriteLineIf(ts.TraceEnterFinish, "OnToolExecuting", CatFinish);
		}

		/// <summary>
		/// Override this method to do something on 'click' event. The tools that don't support
		/// 'Execute' in its definition will not trig this event given that they aren't subject to
		/// click event at all.
		/// </summary>
		/// <param name="tool"></param>
		protected virtual void OnToolClick(IToolState tool)
		{	// Derived class can override this method to do something before or after the tool execution
			Execute(tool);
		}

		/// <summary>
		/// Override this method to do something on value caange. Default action is to 'Execute'.
		/// </summary>
		/// <param name="tool"></param>
		protected virtual void OnToolValueChanged(IToolState tool)
		{
			Execute(tool);
		}
		#endregion Exposed Event

		#region Inter-class operation

		/// <summary>
		/// Executes the tool. Called by OnToolClick and OnToolValueChanged.
		/// </summary>
		/// <param name="tool"></param>
		public virtual void Execute(IToolState tool)
		{
			Trace.WriteLineIf(ts.TraceEnterFinish,
				"Execute - ToolId=" + (tool != null ? tool.Id : ""), CatEnter);

			try
			{
				if (tool == null)
					throw new ArgumentNullException("tool");
				ToolHandlerBase h = GetHandler(tool.Id);
				if (h == null)
				{
					Trace.WriteLineIf(ts.TraceError, "ToolHandler not found: " + tool.Id, CatError);
					return;
				}

				// May cancel the execution
				CancelEventArgs args = new CancelEventArgs();
				OnToolExecuting(args);
				if (args.Cancel)
				{
					Trace.WriteLineIf(ts.TraceVerbose, "Execution canceled by ToolExecuting event consumer",
						CatVerbose);
					return;
				}

				// Make sure the notify handler not running when executing this tool
				ToolStateBase s = tool as ToolStateBase;
				try
				{
					// Sets this self-referring value as true to avoid UIComponents.Toolbars get updated by its
					// own notify handlers. Session#33586.
					s.Executing = true;

					// Call back the tool hangler's setstate handler
					UpdateToolState(tool, h);
					if (!tool.Enabled)
					{
						// This works around with GroupBy: when the toolstate got disabled because the loaded
						// experiment didn't have the column being grouped. But we may press it, and asks
						// for regroup then.
						tool.Enabled = true;
						return;
					}
					h.Execute(tool, UIState);
				}
				finally
				{
					// Reset in finally so that a throwing handler does not leave notifications
					// suppressed for this state object.
					s.Executing = false;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(ts.TraceError, ex, CatError);
				throw;
			}
			finally
			{
				Trace.WriteLineIf(ts.TraceEnterFinish, "Execute", CatFinish);
			}
		}
		#endregion //Inter-class operation

		#region Properties

		/// <summary>
		/// Abstract property. Derived class need to override this property to pass a valid
		/// UIState object to the handler.
		/// </summary>
		protected abstract object UIState
		{ get; }

		internal IEnumerable<UltraToolbarsManagerWrap> ManagerWraps
		{
			get { return m_managerWraps.Values; }
		}

		internal ResourceManager ResourceManager { get { return m_resourceMgr; } }
		#endregion //Properties

		#region Utility
		internal UltraToolbarsManagerWrap GetManagerWrap(string paneId)
		{
			return m_managerWraps.ContainsKey(paneId) ? m_managerWraps[paneId] : null;
		}

		/// <summary>
		/// Creates a mapping between tool name string and tool category string. This method is
		/// normally called by the toolbars and explorerbar sub-parser.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="category"></param>
		internal void RegisterToolCategory(string id, string category)
		{
			// The first mapping wins on a conflict. Registering the same id with the same category
			// again changes nothing.
			if (m_toolCategoryMap.ContainsKey(id) && m_toolCategoryMap[id] != category)
			{
				Trace.WriteLineIf(ts.TraceError, "Tool/Category mapping confliction: tool=" + id, CatError);
				return;
			}
			m_toolCategoryMap[id] = category;
		}

		/// <summary>
		/// Updates toolbars states. Normally called when the UI state is changed. The derived
		/// class may call this method to refresh the ItemState (e.g. on window activated).
		/// </summary>
		internal void UpdateToolStates(ToolsCollection tools)
		{
			foreach (ToolBase t in tools)
				UpdateToolState(t);
		}

		/// <summary>
		/// This method is called by UpdateToolsStates to update the state of a single tool
		/// through its handler.
		/// </summary>
		/// <param name="tool"></param>
		internal void UpdateToolState(ToolBase tool)
		{
			// A state button without a small image displays a check mark in menus, so that its
			// checked state stays visible.
			StateButtonTool bt = tool as StateButtonTool;
			if (bt != null && bt.SharedProps.AppearancesSmall.Appearance.Image == null)
				bt.MenuDisplayStyle = StateButtonMenuDisplayStyle.DisplayCheckmark;

			ToolState s = GetToolState(tool);
			if (s != null)
			{
				// Get handler, if can't find it, just skip it. No need to complain since this toolbar
				// manager can be reused among multiple windows.
				ToolHandlerBase h = GetHandler(tool.Key);
				if (h != null)
					UpdateToolState(s, h);
				// Unbinds the shared cached state so that it does not keep the tool alive between
				// updates.
				s.Tool = null;		// Break the PaneWrap
			}
		}

		protected virtual void UpdateToolState(IToolState tool, ToolHandlerBase handler)
		{
			handler.SetState(tool, UIState);
		}

		/// <summary>
		/// Gets tool category from map dictionary.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		internal string GetToolCategory(string id)
		{
			return m_toolCategoryMap.ContainsKey(id) ? m_toolCategoryMap[id] : null;
		}

		/// <summary>
		/// Returns the corresponding ToolState based on the tool type.
		/// </summary>
		/// <param name="tool"></param>
		/// <returns></returns>
		internal ToolState GetToolState(ToolBase tool)
		{
			ToolState s = null;

			// Create/Cache the ToolState. Don't use this ToolState to bind with explorer bar state.
			if (tool is StateButtonTool)
			{
				if (m_checkToolState == null)
					m_checkToolState = new CheckToolState();
				s = m_checkToolState;
			}
			else if (tool is PopupMenuTool)
			{
				if (m_popupToolState == null)
					m_popupToolState = new PopupMenuToolState(this);
				s = m_popupToolState;
			}
			else if (tool is ComboBoxTool)
			{
				if (m_comboBoxToolState == null)
					m_comboBoxToolState = new ComboBoxToolState(this);
				s = m_comboBoxToolState;
			}
			else if (tool is TextBoxTool)
			{
				if (m_textBoxToolState == null)
					m_textBoxToolState = new TextBoxToolState();
				s = m_textBoxToolState;
			}
			else if (tool is ButtonTool || tool is LabelTool)
			{
				if (m_toolState == null)
					m_toolState = new ToolState();
				s = m_toolState;
			}
			else
				return null;

			s.Tool = tool;
			return s;
		}

		/// <summary>
		/// Retreives tool handler for this tool id. The internal implementation procedure indexes into
		/// the category/tool id mapping then the category/tool handler mapping.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		internal ToolHandlerBase GetHandler(string id)
		{
			// A handler registered for the exact tool id takes precedence over the handler of the
			// tool's category. Null means neither exists.
			if (m_toolHandlers.ContainsKey(id))
				return m_toolHandlers[id];
			if (m_toolCategoryMap.ContainsKey(id))
			{
				string category = m_toolCategoryMap[id];
				if (m_categoryHandlers.ContainsKey(category))
					return m_categoryHandlers[category];
			}
			return null;
		}

		/// <summary>
		/// Gets a representative tool by id. The return object is not necessarily
		/// in the specified visualized Major Mode.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		internal ToolBase GetRepresentativeTool(string id)
		{
			foreach (UltraToolbarsManagerWrap t in m_managerWraps.Values)
			{
				if (!t.Tools.Exists(id))
					continue;
				return t.Tools[id];
			}
			return null;
		}
		#endregion

		#region Tool drill down (Event and inheritance, used by assembly ToolbarsManagerEx)

		/// <summary>
		/// Attach an event hanlder to a tool in the collection of UltraToolbarsManager object.
		/// </summary>
		/// <param name="toolId"></param>
		/// <param name="eventKey"></param>
		/// <param name="handler"></param>
		internal void AddToolEventHandler(string toolId, object eventKey, Delegate handler)
		{
			// One EventHandlerList is created per tool id on first use. Handlers added under the
			// same key are combined.
			if (!m_toolEventHandlers.ContainsKey(toolId))
				m_toolEventHandlers.Add(toolId, new EventHandlerList());
			m_toolEventHandlers[toolId].AddHandler(eventKey, handler);
		}

		internal void RemoveToolEventHandler(string toolId, object eventKey, Delegate handler)
		{
			if (m_toolEventHandlers.ContainsKey(toolId))
				m_toolEventHandlers[toolId].RemoveHandler(eventKey, handler);
		}

		// These methods bridge UltraWinToolbars tool events to our own tool handling
		// and they cannot be virtual since their behavior currently cannot be changed.
		internal void ToolClick(ToolClickEventArgs e)
		{
			IToolState t = GetToolState(e.Tool);
			if (t == null)
				Trace.WriteLineIf(ts.TraceError, "ToolClick: failed to get IToolState:" + e.Tool.Key, CatError);
			else
				OnToolClick(t);
		}

		internal void ToolValueChanged(ToolEventArgs e)
		{
			IToolState t = GetToolState(e.Tool);
			if (t == null)
				Trace.WriteLineIf(ts.TraceError, "ToolValueChanged: failed to get IToolState: " + e.Tool.Key, CatError);
			else
				OnToolValueChanged(t);
		}

		internal void BeforeToolDropdown(BeforeToolDropdownEventArgs e)
		{
			// Check if there are hooks to this event
			if (m_toolEventHandlers.ContainsKey(e.Tool.Key))
			{
				// Call on hook
				IToolState s = GetToolState(e.Tool);
				// DynamicInvoke passes (IToolState, UIState), so the hooked delegate must take
				// exactly those two arguments, as ToolMethod does. An exception inside the hook
				// surfaces as TargetInvocationException.
				Delegate m = m_toolEventHandlers[e.Tool.Key][EvtKeyBeforeToolDropdown];
				if (m != null)
					m.DynamicInvoke(new Object[] { s, UIState });
			}

			// Default behavior: Check validity/updates tool state
			if (e.Tool is PopupMenuTool)
			{
				// The tools are refreshed first. A popup that ends up with no tools is not opened.
				UpdateToolStates(((PopupMenuTool)e.Tool).Tools);
				if (((PopupMenuTool)e.Tool).Tools.Count == 0)
					e.Cancel = true;		// Target has no applicable actions
			}
		}

		internal void AfterToolCloseup(ToolEventArgs e)
		{
			if (m_toolEventHandlers.ContainsKey(e.Tool.Key))
			{
				IToolState s = GetToolState(e.Tool);
				Delegate m = m_toolEventHandlers[e.Tool.Key][EvtKeyAfterToolCloseup];
				if (m != null)
					m.DynamicInvoke(new Object[] { s, UIState });
			}
		}

		// New IToolState since UltraWinToolbars ToolInstance overloads OnChanged method.
		internal IToolState CreateToolState(ToolBase tool)
		{
			ToolState s = null;

			// Create the ToolState
			if (tool is StateButtonTool)
				s = new CheckToolState();
			else if (tool is ComboBoxTool)
				s = new ComboBoxToolState(this);
			else if (tool is TextBoxTool)
				s = new TextBoxToolState();
			else if (tool is ButtonTool || tool is LabelTool)
				s = new ToolState();
			else if (tool is PopupMenuTool)
				s = new PopupMenuToolState(this);
			else
				return null;

			s.Tool = tool;
			return s;
		}

		#endregion

		#region IToolbarsManager Extension Members

		public bool ContainsTool(string id)
		{
			foreach (UltraToolbarsManager m in m_managerWraps.Values)
			{
				if (m.Tools.Exists(id))
					return true;
			}
			return false;
		}

		public void RegisterPopupMenu(
			string id,	// Menu tool ID
			string category,
			string caption,		// Menu display text
			string tooltipText	// Tooltip text
			)
		{
			PopupMenuDefinition m = new PopupMenuDefinition();
			m.Id = id;
			m.Category = category;
			m.Caption = caption;
			m.Tooltip = tooltipText;
			m.AddTo(this);
		}

		public void RegisterButton(
			string id,	// Menu tool ID
			string category,
			string caption,		// Menu display text
			string tooltipText	// Tooltip text
			)
		{
			ButtonDefinition m = new ButtonDefinition();
			m.Id = id;
			m.Category = category;
			m.Caption = caption;
			m.Tooltip = tooltipText;
			m.AddTo(this);
		}

		public void RegisterCheckButton(
			string id,	// Menu tool ID
			string category,
			string caption,		// Menu display text
			string tooltipText	// Tooltip text
			)
		{
			CheckButtonDefinition m = new CheckButtonDefinition();
			m.Id = id;
			m.Category = category;
			m.Caption = caption;
			m.Tooltip = tooltipText;
			m.AddTo(this);
		}

		public void RegisterComboBox(string id, string category, string caption,
			string tooltipText)
		{
			ComboBoxDefinition m = new ComboBoxDefinition();
			m.Id = id;
			m.Category = category;
			m.Caption = caption;
			m.Tooltip = tooltipText;
			m.AddTo(this);
		}

		public void RegisterLabel(string id, string category, string caption, string tooltip)
		{
			LabelDefinition m = new LabelDefinition();
			m.Id = id;
			m.Category = category;
			m.Caption = caption;
			m.Tooltip = tooltip;
			m.AddTo(this);
		}

		/// <summary>
		/// Throws ArgumentException on a duplicate category, the same as AddCategoryHandler.
		/// </summary>
		public void RegisterCategoryHandler(string category, IToolHandler handler)
		{
			m_categoryHandlers.Add(category, new ToolHandlerBase(handler));
		}

		public void RegisterToolHandler(string id, IToolHandler handler)
		{
			m_toolHandlers.Add(id, new ToolHandlerBase(handler));
		}

		/// <summary>
		/// An image already held under this key is replaced in place, so every other image keeps
		/// its index; a new one is appended. Only tools that exist now get the index.
		/// </summary>
		public void SetToolImage(string id, Image image)
		{
			// If this id exists, replace its image where it stands.
			if (m_imageListSmall.Images.ContainsKey(id))
				m_imageListSmall.Images[m_imageListSmall.Images.IndexOfKey(id)] = image;
			else
				m_imageListSmall.Images.Add(id, image);
			int imageIndex = m_imageListSmall.Images.IndexOfKey(id);
			foreach (UltraToolbarsManagerWrap w in m_managerWraps.Values)
			{
				if (w.Tools.Exists(id))
					w.Tools[id].SharedProps.AppearancesSmall.Appearance.Image = imageIndex;
			}
		}

		public bool ContainsToolbar(string paneId, string toolbarId)
		{
			// Find the pane
			if (!m_managerWraps.ContainsKey(paneId))
				return false;
			return m_managerWraps[paneId].Toolbars.Exists(toolbarId);
		}

		public void AddToolbar(string paneId, string toolbarId, string text, int row, int column)
		{
			ToolbarDefinition t = new ToolbarDefinition();
			t.Pane = paneId;
			t.Id = toolbarId;
			t.Row = row;
			t.Column = column;
			AddTool(t);

			// Assuming AddTool did its best to add the toolbar (if its pane and id a valid).
			if (m_managerWraps.ContainsKey(paneId) && m_managerWraps[paneId].Toolbars.Exists(toolbarId))
			{
				// The caption is set so that this toolbar can be told apart from the one in the
				// customization window, which shares the same internal ID.
				UltraToolbar b = m_managerWraps[paneId].Toolbars[toolbarId];
				b.Text = text;
				b.DockedColumn = column;
				b.DockedRow = row;
			}
		}
		#endregion //IToolbarsManager Extension Members

		#region Shortcut key handling - IMessageFilter member

		/// <summary>
		/// Always returns false, so the keystroke still reaches its normal target after any tool
		/// runs. Keys pressed with Alt held arrive as WM_SYSKEYDOWN, so both messages are checked.
		/// ModifierKeys must equal Alt exactly, so Ctrl+Alt+Left does not match.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			if (WM_KEYDOWN == m.Msg || WM_SYSKEYDOWN == m.Msg)
			{
				if (Control.ModifierKeys == Keys.Alt)
				{
					switch ((Int32)m.WParam)
					{
						case VK_LEFT:
							TryProcessShortcutKey(Shortcut.AltLeftArrow);
							break;
						case VK_UP:
							TryProcessShortcutKey(Shortcut.AltUpArrow);
							break;
						case VK_RIGHT:
							TryProcessShortcutKey(Shortcut.AltRightArrow);
							break;
						case VK_DOWN:
							TryProcessShortcutKey(Shortcut.AltDownArrow);
							break;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Only panes whose container holds the focus are searched. The first tool whose
		/// SharedProps.Shortcut matches is executed through GetTool, which gives it a fresh state
		/// object. The result is ignored by PreFilterMessage.
		/// </summary>
		private bool TryProcessShortcutKey(Shortcut shortcut)
		{
			foreach (UltraToolbarsManagerWrap w in m_managerWraps.Values)
			{
				if (w.DockWithinContainer != null && w.DockWithinContainer.ContainsFocus)
				{
					foreach (ToolBase t in w.Tools)
					{
						if (t.SharedProps.Shortcut == shortcut)
						{
							IToolState s = GetTool(t.Key);
							if (s != null)
							{
								Execute(s);
								return true;
							}
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Win32 message ids and virtual-key codes for the arrow keys.
		/// </summary>
		const int WM_KEYDOWN = 0x0100;
		const int WM_SYSKEYDOWN = 0x0104;
		const int VK_LEFT = 0x25;
		const int VK_UP = 0x26;
		const int VK_RIGHT = 0x27;
		const int VK_DOWN = 0x28;

		#endregion //Shortcut key handling - IMessageFilter member

		#region Utility types

		/// <summary>
		/// Declares a friend class oriented utility extension that resolved interface ambiguaty.
		/// If a class derived from UltraExplorerBarGroup, it will confilict to the included Expanded
		/// property name and the inherited one. This is the class derived from both UltraExplorerBarGroup
		/// and our interface IExplorerBarGroup.
		/// </summary>
		class _Group : UltraExplorerBarGroup, IExplorerBarGroup
		{
			internal _Group(string id)
				: base(id)
			{
			}

			/// <summary>
			/// Explicit implementation, so the interface property forwards to the inherited
			/// Expanded.
			/// </summary>
			bool IExplorerBarGroup.Expanded
			{
				get { return base.Expanded; }
				set { base.Expanded = value; }
			}
		}

		internal delegate void ToolMethod(IToolState tool, Object uiState);
		/// <summary>
		/// EventHandlerList matches these keys by reference, so each object identifies exactly one
		/// event.
		/// </summary>
		internal static Object EvtKeyBeforeToolDropdown = new Object();
		internal static Object EvtKeyAfterToolCloseup = new Object();
		#endregion //Utility types

		#region Initizaliztion State Enum
		enum InitState
		{
			Idle = 0,
			Initializing = 1,
			Initialized = 2,
		}
		#endregion
	}
}
