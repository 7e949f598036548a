// Stand-in for the commercial control suite that src/ is built on (no package registry serves
// it), written from what src/ calls. It draws nothing. See shared/STANDIN.md and the README.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinExplorerBar
{
	#region Enums and event arguments
	public enum ItemStyle
	{
		Default = 0,
		Label,
		Separator,
		StateButton,
		CheckBox,
	}

	public enum UltraExplorerBarEventGroups
	{
		AllEvents,
	}

	public class GroupEventArgs : EventArgs
	{
		private readonly UltraExplorerBarGroup m_group;

		public GroupEventArgs(UltraExplorerBarGroup group)
		{
			m_group = group;
		}

		public UltraExplorerBarGroup Group
		{
			get { return m_group; }
		}
	}

	public class ItemEventArgs : EventArgs
	{
		private readonly UltraExplorerBarItem m_item;

		public ItemEventArgs(UltraExplorerBarItem item)
		{
			m_item = item;
		}

		public UltraExplorerBarItem Item
		{
			get { return m_item; }
		}
	}

	public class CancelableItemEventArgs : ItemEventArgs
	{
		private bool m_cancel;

		public CancelableItemEventArgs(UltraExplorerBarItem item) : base(item) { }

		public bool Cancel
		{
			get { return m_cancel; }
			set { m_cancel = value; }
		}
	}

	/// <summary>Switches the explorer bar's events on and off.</summary>
	public class UltraExplorerBarEventManager
	{
		private bool m_enabled = true;

		public void SetEnabled(UltraExplorerBarEventGroups group, bool enabled)
		{
			m_enabled = enabled;
		}

		public bool IsEnabled(UltraExplorerBarEventGroups group)
		{
			return m_enabled;
		}
	}
	#endregion Enums and event arguments

	#region UltraExplorerBar
	/// <summary>
	/// A navigation pane: its groups and the items of its expanded groups stacked in rows of
	/// one fixed height.
	/// </summary>
	public class UltraExplorerBar : Control
	{
		/// <summary>
		/// This stub draws nothing: each group header and each item of an expanded group takes one
		/// 20-pixel row from the top at full client width, and both ItemFromPoint and an item's
		/// UIElement are worked out from that, whereas the Infragistics control places items where
		/// it draws them.
		/// </summary>
		internal const int RowHeight = 20;

		private readonly GroupsCollection m_groups;
		private readonly UltraExplorerBarEventManager m_eventManager = new UltraExplorerBarEventManager();
		private ImageList m_imageListSmall;
		private ImageList m_imageListLarge;

		public UltraExplorerBar()
		{
			m_groups = new GroupsCollection(this);
		}

		public event EventHandler<GroupEventArgs> GroupClick;
		public event EventHandler<ItemEventArgs> ItemClick;
		public event EventHandler<CancelableItemEventArgs> ItemCheckStateChanging;

		public GroupsCollection Groups
		{
			get { return m_groups; }
		}

		public UltraExplorerBarEventManager EventManager
		{
			get { return m_eventManager; }
		}

		public ImageList ImageListSmall
		{
			get { return m_imageListSmall; }
			set { m_imageListSmall = value; }
		}

		public ImageList ImageListLarge
		{
			get { return m_imageListLarge; }
			set { m_imageListLarge = value; }
		}

		/// <summary>Gets the item in the row at a client point, or null.</summary>
		public UltraExplorerBarItem ItemFromPoint(Point point)
		{
			if (point.X < 0 || point.X >= ClientSize.Width || point.Y < 0)
				return null;
			List<UltraExplorerBarItem> rows = Rows();
			// With one expanded group of two items the rows are [header, item0, item1]: Y = 45
			// gives row 2 and item1, Y = 10 lands on the header's null entry, and Y = 60 runs past
			// the list, so those last two give null.
			int row = point.Y / RowHeight;
			return row < rows.Count ? rows[row] : null;
		}

		/// <summary>Gets the row of an item, or -1 where it has none.</summary>
		internal int RowOf(UltraExplorerBarItem item)
		{
			return Rows().IndexOf(item);
		}

		/// <summary>The rows from the top: null for a group's header, then its items if expanded.</summary>
		private List<UltraExplorerBarItem> Rows()
		{
			List<UltraExplorerBarItem> rows = new List<UltraExplorerBarItem>();
			foreach (UltraExplorerBarGroup g in m_groups)
			{
				rows.Add(null);
				if (g.Expanded)
					rows.AddRange(g.Items);
			}
			return rows;
		}

		internal void FireGroupClick(UltraExplorerBarGroup group)
		{
			if (m_eventManager.IsEnabled(UltraExplorerBarEventGroups.AllEvents) && null != GroupClick)
				GroupClick(this, new GroupEventArgs(group));
		}

		internal void FireItemClick(UltraExplorerBarItem item)
		{
			if (m_eventManager.IsEnabled(UltraExplorerBarEventGroups.AllEvents) && null != ItemClick)
				ItemClick(this, new ItemEventArgs(item));
		}

		/// <summary>Returns whether the change was cancelled.</summary>
		internal bool FireItemCheckStateChanging(UltraExplorerBarItem item)
		{
			CancelableItemEventArgs e = new CancelableItemEventArgs(item);
			if (m_eventManager.IsEnabled(UltraExplorerBarEventGroups.AllEvents) && null != ItemCheckStateChanging)
				ItemCheckStateChanging(this, e);
			return e.Cancel;
		}
	}
	#endregion UltraExplorerBar

	#region Groups
	public class GroupAppearancesLarge
	{
		private readonly Appearance m_headerAppearance = new Appearance();
		private readonly Appearance m_appearance = new Appearance();

		public Appearance HeaderAppearance
		{
			get { return m_headerAppearance; }
		}

		public Appearance Appearance
		{
			get { return m_appearance; }
		}
	}

	public class GroupSettings
	{
		private readonly GroupAppearancesLarge m_appearancesLarge = new GroupAppearancesLarge();

		public GroupAppearancesLarge AppearancesLarge
		{
			get { return m_appearancesLarge; }
		}
	}

	public class UltraExplorerBarGroup
	{
		private readonly string m_key;
		private readonly ItemsCollection m_items;
		private readonly GroupSettings m_settings = new GroupSettings();
		private UltraExplorerBar m_explorerBar;
		private string m_text;
		private bool m_expanded = true;

		public UltraExplorerBarGroup(string key)
		{
			m_key = key ?? string.Empty;
			m_items = new ItemsCollection(this);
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

		public bool Expanded
		{
			get { return m_expanded; }
			set { m_expanded = value; }
		}

		public ItemsCollection Items
		{
			get { return m_items; }
		}

		public GroupSettings Settings
		{
			get { return m_settings; }
		}

		public UltraExplorerBar ExplorerBar
		{
			get { return m_explorerBar; }
		}

		/// <summary>The user clicks the group's header.</summary>
		public void PerformClick()
		{
			if (null != m_explorerBar)
				m_explorerBar.FireGroupClick(this);
		}

		internal void SetExplorerBar(UltraExplorerBar explorerBar)
		{
			m_explorerBar = explorerBar;
		}
	}

	public class GroupsCollection : KeyedCollectionBase<UltraExplorerBarGroup>
	{
		private readonly UltraExplorerBar m_explorerBar;

		internal GroupsCollection(UltraExplorerBar explorerBar)
		{
			m_explorerBar = explorerBar;
		}

		protected override string GetKey(UltraExplorerBarGroup item)
		{
			return item.Key;
		}

		public UltraExplorerBarGroup Add(UltraExplorerBarGroup group)
		{
			InsertUnique(Count, group);
			group.SetExplorerBar(m_explorerBar);
			return group;
		}
	}
	#endregion Groups

	#region Items
	public class ItemAppearancesSmall
	{
		private readonly Appearance m_appearance = new Appearance();

		public Appearance Appearance
		{
			get { return m_appearance; }
		}
	}

	public class ItemSettings
	{
		private ItemStyle m_style;
		private DefaultableBoolean m_enabled;
		private readonly ItemAppearancesSmall m_appearancesSmall = new ItemAppearancesSmall();

		public ItemStyle Style
		{
			get { return m_style; }
			set { m_style = value; }
		}

		public DefaultableBoolean Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public ItemAppearancesSmall AppearancesSmall
		{
			get { return m_appearancesSmall; }
		}
	}

	/// <summary>An item of a group; a keyless one (a separator) has an empty key.</summary>
	public class UltraExplorerBarItem
	{
		private readonly string m_key;
		private readonly ItemSettings m_settings = new ItemSettings();
		private ItemsCollection m_parentCollection;
		private string m_text;
		private string m_toolTipText;
		private bool m_checked;

		public UltraExplorerBarItem() : this(null) { }

		public UltraExplorerBarItem(string key)
		{
			m_key = key ?? string.Empty;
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

		public string ToolTipText
		{
			get { return m_toolTipText; }
			set { m_toolTipText = value; }
		}

		public ItemSettings Settings
		{
			get { return m_settings; }
		}

		public ItemsCollection ParentCollection
		{
			get { return m_parentCollection; }
		}

		public UltraExplorerBar ExplorerBar
		{
			get { return null == m_parentCollection ? null : m_parentCollection.ExplorerBar; }
		}

		/// <summary>A change raises ItemCheckStateChanging, whose Cancel keeps the old state.</summary>
		public bool Checked
		{
			get { return m_checked; }
			set
			{
				if (m_checked == value)
					return;
				if (null != ExplorerBar && ExplorerBar.FireItemCheckStateChanging(this))
					return;
				m_checked = value;
			}
		}

		/// <summary>Gets the item's row in the explorer bar, or null where it has none.</summary>
		public UIElement UIElement
		{
			get
			{
				UltraExplorerBar bar = ExplorerBar;
				int row = null == bar ? -1 : bar.RowOf(this);
				if (row < 0)
					return null;
				return new UIElement(new Rectangle(0, row * UltraExplorerBar.RowHeight,
					bar.ClientSize.Width, UltraExplorerBar.RowHeight));
			}
		}

		/// <summary>The user clicks the item: a check box or state button toggles.</summary>
		public void PerformClick()
		{
			if (ItemStyle.CheckBox == m_settings.Style || ItemStyle.StateButton == m_settings.Style)
				Checked = !Checked;
			else if (null != ExplorerBar)
				ExplorerBar.FireItemClick(this);
		}

		internal void SetParentCollection(ItemsCollection parent)
		{
			m_parentCollection = parent;
		}
	}

	public class ItemsCollection : KeyedCollectionBase<UltraExplorerBarItem>
	{
		private readonly UltraExplorerBarGroup m_group;

		internal ItemsCollection(UltraExplorerBarGroup group)
		{
			m_group = group;
		}

		protected override string GetKey(UltraExplorerBarItem item)
		{
			return item.Key;
		}

		public UltraExplorerBar ExplorerBar
		{
			get { return m_group.ExplorerBar; }
		}

		public UltraExplorerBarItem Add(string key)
		{
			return Insert(Count, key);
		}

		/// <summary>Adds an item; a key that is not empty must be new.</summary>
		public UltraExplorerBarItem Add(UltraExplorerBarItem item)
		{
			return InsertAt(Count, item);
		}

		public UltraExplorerBarItem Insert(int index, string key)
		{
			return InsertAt(index, new UltraExplorerBarItem(key));
		}

		private UltraExplorerBarItem InsertAt(int index, UltraExplorerBarItem item)
		{
			InsertUnique(index, item);
			item.SetParentCollection(this);
			return item;
		}

		public void Remove(UltraExplorerBarItem item)
		{
			int index = IndexOfItem(item);
			if (0 <= index)
			{
				RemoveItemAt(index);
				item.SetParentCollection(null);
			}
		}
	}
	#endregion Items
}
