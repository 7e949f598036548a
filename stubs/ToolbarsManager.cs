// Stand-in for the commercial control suite that src/ is built on (no package registry serves
// it), written from what src/ calls. It draws nothing. See shared/STANDIN.md and the README.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	#region Enums
	public enum ToolbarStyle
	{
		Default = 0,
		Office2007,
	}

	[Flags]
	public enum RuntimeCustomizationOptions
	{
		None = 0,
	}

	public enum ToolDisplayStyle
	{
		Default = 0,
		ImageAndText,
		ImageOnlyOnToolbars,
		TextOnlyAlways,
	}

	public enum StateButtonMenuDisplayStyle
	{
		Default = 0,
		DisplayCheckmark,
	}

	/// <summary>The events that the manager raises, each of which can be switched off.</summary>
	public enum ToolbarEventIds
	{
		ToolClick,
		ToolValueChanged,
		BeforeToolDropdown,
		AfterToolCloseup,
		BeforeShortcutKeyProcessed,
	}

	public enum EventGroups
	{
		AllEvents,
	}
	#endregion Enums

	#region Event arguments
	public class ToolEventArgs : EventArgs
	{
		private readonly ToolBase m_tool;

		public ToolEventArgs(ToolBase tool)
		{
			m_tool = tool;
		}

		public ToolBase Tool
		{
			get { return m_tool; }
		}
	}

	public class ToolClickEventArgs : ToolEventArgs
	{
		public ToolClickEventArgs(ToolBase tool) : base(tool) { }
	}

	public class ToolDropdownEventArgs : ToolEventArgs
	{
		public ToolDropdownEventArgs(ToolBase tool) : base(tool) { }
	}

	public class BeforeToolDropdownEventArgs : ToolDropdownEventArgs
	{
		private bool m_cancel;

		public BeforeToolDropdownEventArgs(ToolBase tool) : base(tool) { }

		public bool Cancel
		{
			get { return m_cancel; }
			set { m_cancel = value; }
		}
	}

	public class BeforeShortcutKeyProcessedEventArgs : ToolEventArgs
	{
		private bool m_cancel;

		public BeforeShortcutKeyProcessedEventArgs(ToolBase tool) : base(tool) { }

		public bool Cancel
		{
			get { return m_cancel; }
			set { m_cancel = value; }
		}
	}
	#endregion Event arguments

	#region ToolbarsEventManager
	/// <summary>Switches the manager's events on and off.</summary>
	public class ToolbarsEventManager
	{
		private readonly HashSet<ToolbarEventIds> m_disabled = new HashSet<ToolbarEventIds>();

		public void SetEnabled(ToolbarEventIds id, bool enabled)
		{
			if (enabled)
				m_disabled.Remove(id);
			else
				m_disabled.Add(id);
		}

		public void SetEnabled(EventGroups group, bool enabled)
		{
			AllEventsEnabled = enabled;
		}

		public bool AllEventsEnabled
		{
			get { return 0 == m_disabled.Count; }
			set
			{
				m_disabled.Clear();
				if (!value)
					m_disabled.UnionWith((ToolbarEventIds[])Enum.GetValues(typeof(ToolbarEventIds)));
			}
		}

		public bool IsEnabled(ToolbarEventIds id)
		{
			return !m_disabled.Contains(id);
		}
	}
	#endregion ToolbarsEventManager

	#region ToolbarsDockArea
	/// <summary>
	/// The plain control that the manager docks at the top of its container. It holds the
	/// visible toolbars' rows; ToolbarsManager is how a user of the stand-in reaches the manager.
	/// </summary>
	public class ToolbarsDockArea : Control
	{
		private readonly UltraToolbarsManager m_manager;

		internal ToolbarsDockArea(UltraToolbarsManager manager)
		{
			m_manager = manager;
			Dock = DockStyle.Top;
		}

		public UltraToolbarsManager ToolbarsManager
		{
			get { return m_manager; }
		}
	}
	#endregion ToolbarsDockArea

	#region UltraToolbarsManager
	/// <summary>
	/// Holds the root tools, the toolbars and option sets of one container, raises the tool
	/// events and lays the visible toolbars out in rows of fixed-size cells.
	/// </summary>
	public class UltraToolbarsManager : Component, ISupportInitialize
	{
		internal const int CellWidth = 24;
		internal const int CellHeight = 24;

		#region Member Variables
		private readonly ToolsCollection m_tools;
		private readonly ToolbarsCollection m_toolbars;
		private readonly OptionSetsCollection m_optionSets;
		private readonly ToolbarsEventManager m_eventManager = new ToolbarsEventManager();
		private Control m_container;
		private ToolbarsDockArea m_dockArea;
		private ToolBase m_activeTool;
		private ImageList m_imageListSmall;
		private ToolbarStyle m_style;
		private RuntimeCustomizationOptions m_customizationOptions;
		private bool m_showQuickCustomizeButton = true;
		private bool m_showShortcutsInToolTips;
		private bool m_initializing;
		#endregion Member Variables

		public UltraToolbarsManager()
		{
			m_tools = new ToolsCollection(this);
			m_toolbars = new ToolbarsCollection(this);
			m_optionSets = new OptionSetsCollection(this);
		}

		#region Properties
		public ToolsCollection Tools
		{
			get { return m_tools; }
		}

		public ToolbarsCollection Toolbars
		{
			get { return m_toolbars; }
		}

		public OptionSetsCollection OptionSets
		{
			get { return m_optionSets; }
		}

		public ToolbarsEventManager EventManager
		{
			get { return m_eventManager; }
		}

		/// <summary>Gets the tool being edited, or null.</summary>
		public ToolBase ActiveTool
		{
			get { return m_activeTool; }
		}

		public ImageList ImageListSmall
		{
			get { return m_imageListSmall; }
			set { m_imageListSmall = value; }
		}

		public ToolbarStyle Style
		{
			get { return m_style; }
			set { m_style = value; }
		}

		public RuntimeCustomizationOptions RuntimeCustomizationOptions
		{
			get { return m_customizationOptions; }
			set { m_customizationOptions = value; }
		}

		public bool ShowQuickCustomizeButton
		{
			get { return m_showQuickCustomizeButton; }
			set { m_showQuickCustomizeButton = value; }
		}

		public bool ShowShortcutsInToolTips
		{
			get { return m_showShortcutsInToolTips; }
			set { m_showShortcutsInToolTips = value; }
		}

		/// <summary>
		/// The container of the toolbars: the manager's dock area leaves the old one and is
		/// docked at the top of the new one.
		/// </summary>
		public Control DockWithinContainer
		{
			get { return m_container; }
			set
			{
				if (null != m_container && null != m_dockArea)
					m_container.Controls.Remove(m_dockArea);
				m_container = value;
				if (null != m_container)
				{
					if (null == m_dockArea)
						m_dockArea = new ToolbarsDockArea(this);
					m_container.Controls.Add(m_dockArea);
					PerformToolbarsLayout();
				}
			}
		}
		#endregion Properties

		#region ISupportInitialize Members
		public void BeginInit()
		{
			m_initializing = true;
		}

		public void EndInit()
		{
			m_initializing = false;
			PerformToolbarsLayout();
		}
		#endregion ISupportInitialize Members

		#region User actions
		/// <summary>
		/// A shortcut key: BeforeShortcutKeyProcessed for the root tool with that shortcut, then
		/// its click unless cancelled. Returns whether a tool ran.
		/// </summary>
		public bool PerformShortcut(Shortcut shortcut)
		{
			if (Shortcut.None == shortcut)
				return false;
			foreach (ToolBase tool in m_tools)
			{
				if (tool.SharedProps.Shortcut != shortcut)
					continue;
				BeforeShortcutKeyProcessedEventArgs e = new BeforeShortcutKeyProcessedEventArgs(tool);
				if (m_eventManager.IsEnabled(ToolbarEventIds.BeforeShortcutKeyProcessed))
					OnBeforeShortcutKeyProcessed(e);
				if (e.Cancel)
					return false;
				tool.PerformClick();
				return true;
			}
			return false;
		}
		#endregion User actions

		#region Layout saved and loaded
		/// <summary>
		/// Writes each toolbar's key, text, visibility and docked row and column. The stand-in
		/// keeps no other customization, so the flag changes nothing.
		/// </summary>
		public void SaveAsBinary(Stream stream, bool saveUserCustomizations)
		{
			using (BinaryWriter w = new BinaryWriter(stream, Encoding.UTF8, true))
			{
				w.Write(m_toolbars.Count);
				foreach (UltraToolbar tb in m_toolbars)
				{
					w.Write(tb.Key);
					w.Write(tb.Text ?? string.Empty);
					w.Write(tb.Visible);
					w.Write(tb.DockedRow);
					w.Write(tb.DockedColumn);
				}
			}
		}

		/// <summary>Applies a saved layout to the toolbars of the keys it names.</summary>
		public void LoadFromBinary(string path)
		{
			using (BinaryReader r = new BinaryReader(File.OpenRead(path), Encoding.UTF8))
			{
				int count = r.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					string key = r.ReadString();
					string text = r.ReadString();
					bool visible = r.ReadBoolean();
					int row = r.ReadInt32();
					int column = r.ReadInt32();
					if (!m_toolbars.Exists(key))
						continue;
					UltraToolbar tb = m_toolbars[key];
					tb.Text = text;
					tb.Visible = visible;
					tb.DockedRow = row;
					tb.DockedColumn = column;
				}
			}
		}
		#endregion Layout saved and loaded

		#region Events
		protected virtual void OnToolClick(ToolClickEventArgs e) { }

		protected virtual void OnToolValueChanged(ToolEventArgs e) { }

		protected virtual void OnBeforeToolDropdown(BeforeToolDropdownEventArgs e) { }

		protected virtual void OnAfterToolCloseup(ToolDropdownEventArgs e) { }

		protected virtual void OnBeforeShortcutKeyProcessed(BeforeShortcutKeyProcessedEventArgs e) { }

		internal void FireToolClick(ToolBase tool)
		{
			if (m_eventManager.IsEnabled(ToolbarEventIds.ToolClick))
				OnToolClick(new ToolClickEventArgs(tool));
		}

		internal void FireToolValueChanged(ToolBase tool)
		{
			if (m_eventManager.IsEnabled(ToolbarEventIds.ToolValueChanged))
				OnToolValueChanged(new ToolEventArgs(tool));
		}

		/// <summary>Returns whether the drop-down was cancelled.</summary>
		internal bool FireBeforeToolDropdown(ToolBase tool)
		{
			BeforeToolDropdownEventArgs e = new BeforeToolDropdownEventArgs(tool);
			if (m_eventManager.IsEnabled(ToolbarEventIds.BeforeToolDropdown))
				OnBeforeToolDropdown(e);
			return e.Cancel;
		}

		internal void FireAfterToolCloseup(ToolBase tool)
		{
			if (m_eventManager.IsEnabled(ToolbarEventIds.AfterToolCloseup))
				OnAfterToolCloseup(new ToolDropdownEventArgs(tool));
		}
		#endregion Events

		#region Internal
		internal void SetActiveTool(ToolBase tool)
		{
			m_activeTool = tool;
		}

		/// <summary>Takes every instance of a removed root tool off the toolbars, menus and sets.</summary>
		internal void RemoveInstances(string key)
		{
			List<ToolsCollection> collections = new List<ToolsCollection>();
			foreach (UltraToolbar tb in m_toolbars)
				collections.Add(tb.Tools);
			foreach (OptionSet set in m_optionSets)
				collections.Add(set.Tools);
			foreach (ToolBase tool in m_tools)
			{
				if (tool is PopupMenuTool)
					collections.Add(((PopupMenuTool)tool).Tools);
			}
			foreach (ToolsCollection c in collections)
			{
				for (int i = c.IndexOf(key); 0 <= i; i = c.IndexOf(key))
					c.RemoveAt(i);
			}
		}

		/// <summary>The visible toolbars by docked row, then column.</summary>
		private IEnumerable<UltraToolbar> VisibleToolbars()
		{
			return m_toolbars.Where(t => t.Visible).OrderBy(t => t.DockedRow).ThenBy(t => t.DockedColumn);
		}

		/// <summary>Sizes the dock area to one row of cells per docked row.</summary>
		internal void PerformToolbarsLayout()
		{
			if (null != m_dockArea && !m_initializing)
				m_dockArea.Height = VisibleToolbars().Select(t => t.DockedRow).Distinct().Count() * CellHeight;
		}

		/// <summary>
		/// The screen cell of a tool on a visible toolbar; a root tool answers with its first
		/// instance. A tool on no visible toolbar has empty bounds.
		/// </summary>
		internal Rectangle GetToolBounds(ToolBase tool)
		{
			if (null == m_dockArea)
				return Rectangle.Empty;
			int row = -1;
			int dockedRow = 0;
			int x = 0;
			foreach (UltraToolbar tb in VisibleToolbars())
			{
				if (row < 0 || tb.DockedRow != dockedRow)
				{
					row++;
					x = 0;
					dockedRow = tb.DockedRow;
				}
				foreach (ToolBase t in tb.Tools)
				{
					if (t == tool || t.Root == tool)
						return m_dockArea.RectangleToScreen(new Rectangle(x, row * CellHeight, CellWidth, CellHeight));
					x += CellWidth;
				}
			}
			return Rectangle.Empty;
		}
		#endregion Internal

		protected override void Dispose(bool disposing)
		{
			if (disposing && null != m_dockArea)
			{
				DockWithinContainer = null;
				m_dockArea.Dispose();
				m_dockArea = null;
			}
			base.Dispose(disposing);
		}
	}
	#endregion UltraToolbarsManager
}
