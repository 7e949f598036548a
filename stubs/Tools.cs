// Stand-in for the commercial control suite that src/ is built on (no package registry serves
// it), written from what src/ calls. It draws nothing. See shared/STANDIN.md and the README.
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
	#region Properties
	/// <summary>The small appearances of a tool.</summary>
	public class AppearancesSmall
	{
		private readonly Appearance m_appearance = new Appearance();
		private readonly Appearance m_appearanceOnToolbar = new Appearance();

		public Appearance Appearance
		{
			get { return m_appearance; }
		}

		public Appearance AppearanceOnToolbar
		{
			get { return m_appearanceOnToolbar; }
		}
	}

	/// <summary>The properties that a root tool shares with all its instances.</summary>
	public class SharedProps
	{
		private string m_caption;
		private string m_category;
		private string m_toolTipText;
		private Shortcut m_shortcut;
		private bool m_enabled = true;
		private bool m_showInCustomizer = true;
		private bool m_spring;
		private readonly AppearancesSmall m_appearancesSmall = new AppearancesSmall();

		public string Caption
		{
			get { return m_caption; }
			set { m_caption = value; }
		}

		public string Category
		{
			get { return m_category; }
			set { m_category = value; }
		}

		public string ToolTipText
		{
			get { return m_toolTipText; }
			set { m_toolTipText = value; }
		}

		public Shortcut Shortcut
		{
			get { return m_shortcut; }
			set { m_shortcut = value; }
		}

		public bool Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public bool ShowInCustomizer
		{
			get { return m_showInCustomizer; }
			set { m_showInCustomizer = value; }
		}

		public bool Spring
		{
			get { return m_spring; }
			set { m_spring = value; }
		}

		public AppearancesSmall AppearancesSmall
		{
			get { return m_appearancesSmall; }
		}
	}

	/// <summary>The properties of one instance of a tool.</summary>
	public class InstanceProps
	{
		private bool m_isFirstInGroup;
		private ToolDisplayStyle m_displayStyle;
		private int m_width;
		private int m_minWidth;
		private int m_maxWidth;
		private DefaultableBoolean m_spring;
		private readonly AppearancesSmall m_appearancesSmall = new AppearancesSmall();

		public bool IsFirstInGroup
		{
			get { return m_isFirstInGroup; }
			set { m_isFirstInGroup = value; }
		}

		public ToolDisplayStyle DisplayStyle
		{
			get { return m_displayStyle; }
			set { m_displayStyle = value; }
		}

		public int Width
		{
			get { return m_width; }
			set { m_width = value; }
		}

		public int MinWidth
		{
			get { return m_minWidth; }
			set { m_minWidth = value; }
		}

		public int MaxWidth
		{
			get { return m_maxWidth; }
			set { m_maxWidth = value; }
		}

		public DefaultableBoolean Spring
		{
			get { return m_spring; }
			set { m_spring = value; }
		}

		public AppearancesSmall AppearancesSmall
		{
			get { return m_appearancesSmall; }
		}
	}
	#endregion Properties

	#region ToolBase
	/// <summary>
	/// A tool. The one in the manager's Tools is the root; a tool put on a toolbar, into a
	/// popup menu or an option set is an instance of the root of its key, sharing its
	/// SharedProps and value and keeping its own InstanceProps.
	/// </summary>
	public abstract class ToolBase
	{
		#region Member Variables
		private readonly string m_key;
		private readonly SharedProps m_sharedProps = new SharedProps();
		private readonly InstanceProps m_instanceProps = new InstanceProps();
		private ToolBase m_root;
		private ToolsCollection m_owner;
		private UIElement m_uiElement;
		#endregion Member Variables

		protected ToolBase(string key)
		{
			m_key = key;
		}

		public string Key
		{
			get { return m_key; }
		}

		public SharedProps SharedProps
		{
			get { return Root.m_sharedProps; }
		}

		public InstanceProps InstanceProps
		{
			get { return m_instanceProps; }
		}

		public UltraToolbarsManager ToolbarsManager
		{
			get { return null == m_owner ? null : m_owner.ToolbarsManager; }
		}

		public Shortcut ShortcutResolved
		{
			get { return SharedProps.Shortcut; }
		}

		/// <summary>Gets the tool's cell on a visible toolbar in screen coordinates.</summary>
		public Rectangle Bounds
		{
			get
			{
				UltraToolbarsManager m = ToolbarsManager;
				return null == m ? Rectangle.Empty : m.GetToolBounds(this);
			}
		}

		/// <summary>Gets the shown element of the tool; only a text box in edit mode has one.</summary>
		public UIElement UIElement
		{
			get { return Root.m_uiElement; }
		}

		/// <summary>The user clicks the tool.</summary>
		public virtual void PerformClick()
		{
			UltraToolbarsManager m = ToolbarsManager;
			if (null != m)
				m.FireToolClick(this);
		}

		#region Internal
		/// <summary>Gets the root tool of this key: the tool itself for a root.</summary>
		internal ToolBase Root
		{
			get { return m_root ?? this; }
		}

		internal void Place(ToolsCollection owner, ToolBase root)
		{
			m_owner = owner;
			m_root = root;
		}

		internal void SetUIElement(UIElement element)
		{
			Root.m_uiElement = element;
		}
		#endregion Internal
	}
	#endregion ToolBase

	#region Tools
	public class ButtonTool : ToolBase
	{
		public ButtonTool(string key) : base(key) { }
	}

	/// <summary>A button that stays checked; a click toggles it.</summary>
	public class StateButtonTool : ToolBase
	{
		private bool m_checked;
		private StateButtonMenuDisplayStyle m_menuDisplayStyle;

		public StateButtonTool(string key) : base(key) { }

		public StateButtonMenuDisplayStyle MenuDisplayStyle
		{
			get { return m_menuDisplayStyle; }
			set { m_menuDisplayStyle = value; }
		}

		/// <summary>
		/// Checking a button of an option set unchecks the others; the checked button of a set
		/// that does not allow all up stays checked. A change raises ToolClick.
		/// </summary>
		public bool Checked
		{
			get { return ((StateButtonTool)Root).m_checked; }
			set
			{
				StateButtonTool root = (StateButtonTool)Root;
				if (root.m_checked == value)
					return;
				UltraToolbarsManager m = ToolbarsManager;
				OptionSet set = null == m ? null : m.OptionSets.FindByTool(Key);
				if (null != set)
				{
					if (!value && !set.AllowAllUp)
						return;
					foreach (ToolBase t in set.Tools)
					{
						if (t.Key != Key && t.Root is StateButtonTool)
							((StateButtonTool)t.Root).m_checked = false;
					}
				}
				root.m_checked = value;
				if (null != m)
					m.FireToolClick(this);
			}
		}

		public override void PerformClick()
		{
			Checked = !Checked;
		}
	}

	/// <summary>A menu of tools; instances share the root's Tools.</summary>
	public class PopupMenuTool : ToolBase
	{
		private readonly ToolsCollection m_tools;
		private bool m_droppedDown;

		public PopupMenuTool(string key) : base(key)
		{
			m_tools = new ToolsCollection(this);
		}

		public ToolsCollection Tools
		{
			get { return ((PopupMenuTool)Root).m_tools; }
		}

		public bool IsDroppedDown
		{
			get { return ((PopupMenuTool)Root).m_droppedDown; }
		}

		/// <summary>The user opens the menu: BeforeToolDropdown, then open unless cancelled.</summary>
		public void ShowPopup()
		{
			UltraToolbarsManager m = ToolbarsManager;
			if (null == m || !m.FireBeforeToolDropdown(this))
				((PopupMenuTool)Root).m_droppedDown = true;
		}

		/// <summary>Closes an open menu and raises AfterToolCloseup.</summary>
		public void ClosePopup()
		{
			PopupMenuTool root = (PopupMenuTool)Root;
			if (!root.m_droppedDown)
				return;
			root.m_droppedDown = false;
			UltraToolbarsManager m = ToolbarsManager;
			if (null != m)
				m.FireAfterToolCloseup(this);
		}
	}

	/// <summary>A combo; instances share the root's list and selection.</summary>
	public class ComboBoxTool : ToolBase
	{
		private readonly ValueList m_valueList = new ValueList();
		private readonly Appearance m_editAppearance = new Appearance();
		private ValueListItem m_selected;

		public ComboBoxTool(string key) : base(key) { }

		public ValueList ValueList
		{
			get { return ((ComboBoxTool)Root).m_valueList; }
		}

		public Appearance EditAppearance
		{
			get { return ((ComboBoxTool)Root).m_editAppearance; }
		}

		/// <summary>The index of the selected item, -1 for none; a change raises ToolValueChanged.</summary>
		public int SelectedIndex
		{
			get { return ValueList.ValueListItems.IndexOf(((ComboBoxTool)Root).m_selected); }
			set { Select(value < 0 ? null : ValueList.ValueListItems[value]); }
		}

		/// <summary>The selected ValueListItem, or null; a change raises ToolValueChanged.</summary>
		public object SelectedItem
		{
			get { return 0 <= SelectedIndex ? ((ComboBoxTool)Root).m_selected : null; }
			set { Select(value as ValueListItem); }
		}

		/// <summary>The user drops the list down: BeforeToolDropdown, then open unless cancelled.</summary>
		public void DropDown()
		{
			UltraToolbarsManager m = ToolbarsManager;
			if (null != m && m.FireBeforeToolDropdown(this))
				return;
			ValueList.DropDown(delegate
			{
				if (null != ToolbarsManager)
					ToolbarsManager.FireAfterToolCloseup(this);
			});
		}

		private void Select(ValueListItem item)
		{
			if (null != item && ValueList.ValueListItems.IndexOf(item) < 0)
				throw new ArgumentException("The item is not in the list.");
			if (item == SelectedItem)
				return;
			((ComboBoxTool)Root).m_selected = item;
			UltraToolbarsManager m = ToolbarsManager;
			if (null != m)
				m.FireToolValueChanged(this);
		}
	}

	/// <summary>A text box; instances share the root's text and edit mode.</summary>
	public class TextBoxTool : ToolBase
	{
		private string m_text = string.Empty;

		public TextBoxTool(string key) : base(key) { }

		/// <summary>The text; the user typing sets it, and a change raises ToolValueChanged.</summary>
		public string Text
		{
			get { return ((TextBoxTool)Root).m_text; }
			set
			{
				TextBoxTool root = (TextBoxTool)Root;
				if (root.m_text == (value ?? string.Empty))
					return;
				root.m_text = value ?? string.Empty;
				UltraToolbarsManager m = ToolbarsManager;
				if (null != m)
					m.FireToolValueChanged(this);
			}
		}

		public bool IsInEditMode
		{
			get { return null != UIElement; }
		}

		/// <summary>
		/// The user starts editing: the tool becomes the manager's ActiveTool and its element
		/// holds a text editor.
		/// </summary>
		public void EnterEditMode()
		{
			if (IsInEditMode)
				return;
			Rectangle r = new Rectangle(Point.Empty, Bounds.Size);
			EditorWithText editor = new EditorWithText();
			editor.TextBox.Text = Text;
			UIElement element = new UIElement(r);
			element.ChildElements.Add(new EditorWithTextUIElement(r, editor));
			SetUIElement(element);
			if (null != ToolbarsManager)
				ToolbarsManager.SetActiveTool(this);
		}

		/// <summary>The user stops editing.</summary>
		public void ExitEditMode()
		{
			if (!IsInEditMode)
				return;
			((EditorWithTextUIElement)UIElement.ChildElements[0]).Editor.TextBox.Dispose();
			SetUIElement(null);
			UltraToolbarsManager m = ToolbarsManager;
			if (null != m && null != m.ActiveTool && m.ActiveTool.Root == Root)
				m.SetActiveTool(null);
		}
	}

	public class LabelTool : ToolBase
	{
		private ToolDisplayStyle m_customizedDisplayStyle;

		public LabelTool(string key) : base(key) { }

		public ToolDisplayStyle CustomizedDisplayStyle
		{
			get { return m_customizedDisplayStyle; }
			set { m_customizedDisplayStyle = value; }
		}
	}
	#endregion Tools

	#region ToolsCollection
	/// <summary>
	/// The tools of a manager (its root tools), of a toolbar, a popup menu or an option set.
	/// </summary>
	public class ToolsCollection : KeyedCollectionBase<ToolBase>
	{
		/// <summary>The manager, toolbar, popup menu or option set that holds the tools.</summary>
		private readonly object m_owner;

		internal ToolsCollection(object owner)
		{
			m_owner = owner;
		}

		protected override string GetKey(ToolBase item)
		{
			return item.Key;
		}

		public UltraToolbarsManager ToolbarsManager
		{
			get
			{
				if (m_owner is UltraToolbarsManager)
					return (UltraToolbarsManager)m_owner;
				if (m_owner is UltraToolbar)
					return ((UltraToolbar)m_owner).ToolbarsManager;
				if (m_owner is OptionSet)
					return ((OptionSet)m_owner).ToolbarsManager;
				return ((ToolBase)m_owner).ToolbarsManager;
			}
		}

		private bool IsRootTools
		{
			get { return m_owner is UltraToolbarsManager; }
		}

		/// <summary>
		/// Adds a tool: to a manager as a new root (its key must be new), elsewhere as an
		/// instance of the manager's root of that key.
		/// </summary>
		public ToolBase Add(ToolBase tool)
		{
			ToolBase root = IsRootTools ? null : FindRoot(tool.Key);
			if (IsRootTools)
				InsertUnique(Count, tool);
			else
				InsertItem(Count, tool);
			tool.Place(this, root);
			return tool;
		}

		/// <summary>Adds a new instance of the root tool of the key.</summary>
		public ToolBase AddTool(string key)
		{
			return InsertTool(Count, key);
		}

		/// <summary>Inserts a new instance of the root tool of the key.</summary>
		public ToolBase InsertTool(int index, string key)
		{
			ToolBase root = FindRoot(key);
			ToolBase tool = (ToolBase)Activator.CreateInstance(root.GetType(), key);
			InsertItem(index, tool);
			tool.Place(this, root);
			return tool;
		}

		public void Remove(ToolBase tool)
		{
			int index = IndexOfItem(tool);
			if (0 <= index)
				RemoveAt(index);
		}

		/// <summary>Removes a tool; a removed root takes its instances with it.</summary>
		public void RemoveAt(int index)
		{
			ToolBase tool = this[index];
			RemoveItemAt(index);
			tool.Place(null, null);
			if (IsRootTools)
				((UltraToolbarsManager)m_owner).RemoveInstances(tool.Key);
		}

		public void Clear()
		{
			while (0 < Count)
				RemoveAt(Count - 1);
		}

		private ToolBase FindRoot(string key)
		{
			UltraToolbarsManager m = ToolbarsManager;
			if (null == m || !m.Tools.Exists(key))
				throw new InvalidOperationException("The toolbars manager holds no tool with the key " + key);
			return m.Tools[key];
		}
	}
	#endregion ToolsCollection

	#region Toolbars
	public class UltraToolbar
	{
		private readonly string m_key;
		private readonly ToolsCollection m_tools;
		private UltraToolbarsManager m_manager;
		private string m_text;
		private bool m_visible = true;
		private int m_dockedRow;
		private int m_dockedColumn;
		private bool m_isMainMenuBar;

		public UltraToolbar(string key)
		{
			m_key = key;
			m_tools = new ToolsCollection(this);
		}

		public string Key
		{
			get { return m_key; }
		}

		public string Text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; Relayout(); }
		}

		public int DockedRow
		{
			get { return m_dockedRow; }
			set { m_dockedRow = value; Relayout(); }
		}

		public int DockedColumn
		{
			get { return m_dockedColumn; }
			set { m_dockedColumn = value; Relayout(); }
		}

		public bool IsMainMenuBar
		{
			get { return m_isMainMenuBar; }
			set { m_isMainMenuBar = value; }
		}

		public ToolsCollection Tools
		{
			get { return m_tools; }
		}

		public UltraToolbarsManager ToolbarsManager
		{
			get { return m_manager; }
		}

		internal void SetManager(UltraToolbarsManager manager)
		{
			m_manager = manager;
			Relayout();
		}

		private void Relayout()
		{
			if (null != m_manager)
				m_manager.PerformToolbarsLayout();
		}
	}

	public class ToolbarsCollection : KeyedCollectionBase<UltraToolbar>
	{
		private readonly UltraToolbarsManager m_manager;

		internal ToolbarsCollection(UltraToolbarsManager manager)
		{
			m_manager = manager;
		}

		protected override string GetKey(UltraToolbar item)
		{
			return item.Key;
		}

		/// <summary>Adds a toolbar; its key must be new.</summary>
		public UltraToolbar Add(UltraToolbar toolbar)
		{
			InsertUnique(Count, toolbar);
			toolbar.SetManager(m_manager);
			return toolbar;
		}
	}
	#endregion Toolbars

	#region Option sets
	/// <summary>A set of state buttons of which one at most is checked.</summary>
	public class OptionSet
	{
		private readonly string m_key;
		private readonly bool m_allowAllUp;
		private readonly UltraToolbarsManager m_manager;
		private readonly ToolsCollection m_tools;

		internal OptionSet(UltraToolbarsManager manager, bool allowAllUp, string key)
		{
			m_manager = manager;
			m_allowAllUp = allowAllUp;
			m_key = key;
			m_tools = new ToolsCollection(this);
		}

		public string Key
		{
			get { return m_key; }
		}

		public bool AllowAllUp
		{
			get { return m_allowAllUp; }
		}

		public ToolsCollection Tools
		{
			get { return m_tools; }
		}

		public UltraToolbarsManager ToolbarsManager
		{
			get { return m_manager; }
		}
	}

	public class OptionSetsCollection : KeyedCollectionBase<OptionSet>
	{
		private readonly UltraToolbarsManager m_manager;

		internal OptionSetsCollection(UltraToolbarsManager manager)
		{
			m_manager = manager;
		}

		protected override string GetKey(OptionSet item)
		{
			return item.Key;
		}

		/// <summary>Adds a set; its key must be new.</summary>
		public OptionSet Add(bool allowAllUp, string key)
		{
			OptionSet set = new OptionSet(m_manager, allowAllUp, key);
			InsertUnique(Count, set);
			return set;
		}

		/// <summary>Gets the set that holds the tool of the key, or null.</summary>
		internal OptionSet FindByTool(string key)
		{
			foreach (OptionSet set in this)
			{
				if (set.Tools.Exists(key))
					return set;
			}
			return null;
		}
	}
	#endregion Option sets
}
