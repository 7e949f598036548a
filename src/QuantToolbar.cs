using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Shared;
using IValueList = Infragistics.Win.IValueList;




namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
	#region ToolStateBase
	//
	// Declaration
	//
	internal class ToolStateBase
	{
		//
		// Class Members
		//

		#region Member Variables
		private bool	m_executing;
		#endregion Member Variables

		//
		// Properties
		//

		#region Executing
		public bool Executing
		{
			get { return m_executing; }
			set { m_executing = value; }
		}
		#endregion Executing
	}
	#endregion ToolStateBase

	#region ToolState
	//
	// Declaration
	//
	internal class ToolState : ToolStateBase, IToolState
	{
		//
		// Class Members
		//

		#region Member Variables
		protected ToolBase	tool;
		#endregion Member Variables

		//
		// Properties
		//

		#region Tool
		internal ToolBase Tool
		{
			set { tool = value; }
		}
		#endregion Tool

		#region Id
		public string Id
		{
			get { return tool.Key; }
		}
		#endregion Id

		#region Enabled
		public bool Enabled
		{
			get { return tool.SharedProps.Enabled; }
			set { tool.SharedProps.Enabled = value; }
		}
		#endregion Enabled

		#region Bounds
		public Rectangle Bounds
		{
			get { return tool.Bounds; }
		}
		#endregion Bounds

		#region Tooltip
		public string Tooltip
		{
			get { return tool.SharedProps.ToolTipText; }
			set { tool.SharedProps.ToolTipText = value; }
		}
		#endregion Tooltip
	}
	#endregion ToolState

	#region CheckToolState
	//
	// Declaration
	//
	internal class CheckToolState : ToolState, ICheckToolState, IToolState
	{
		//
		// Implements ICheckToolState
		//

		#region Checked
		public bool Checked
		{
			get { return ((StateButtonTool)tool).Checked; }
			set
			{
				// The tool is looked up again by key in the manager's collection instead of
				// casting the wrapper's own instance, so the manager's shared copy of the state
				// button is the one that is set.
				StateButtonTool	t = (StateButtonTool)tool.ToolbarsManager.Tools[tool.Key];
				// ToolClick is turned off only when the value actually changes, so setting Checked
				// from code never raises the click handlers that a user click would. The finally
				// block turns it back on even if the setter throws.
				if (t.Checked != value)
				{
					tool.ToolbarsManager.EventManager.SetEnabled(
						ToolbarEventIds.ToolClick, false
					);
					try
					{
						t.Checked = value;
					}
					finally
					{
						tool.ToolbarsManager.EventManager.SetEnabled(
							ToolbarEventIds.ToolClick, true
						);
					}
				}

				//
				// If we are dealing with a menu item and no image is
				// present, then the check mark gets displayed.
				//
				if (null == t.SharedProps.AppearancesSmall.Appearance.Image)
					t.MenuDisplayStyle = StateButtonMenuDisplayStyle.DisplayCheckmark;
			}
		}
		#endregion Checked
	}
	#endregion CheckToolState

	#region ComboBoxToolState
	//
	// Declaration
	//
	internal class ComboBoxToolState : ToolState, IComboBoxToolState
	{
		//
		// Class Members
		//

		#region Member Variables
		private ToolbarsManagerBase			m_manager;
		#endregion Member Variables

		#region GetComboBoxTool
		private ComboBoxTool GetComboBoxTool()
		{
			return (ComboBoxTool)tool;
		}
		#endregion GetComboBoxTool

		//
		// Construction
		//

		#region Construction
		internal ComboBoxToolState(ToolbarsManagerBase manager)
		{
			m_manager = manager;
		}
		#endregion Construction

		//
		// Implements IComboBoxToolState
		//

		#region ClearItems
		public void ClearItems()
		{
			// The same key can be present in several toolbars managers that share one owner. Every
			// wrap that has the key is updated, so all copies of the drop-down stay in step. This
			// assumes the tool's manager is an UltraToolbarsManagerWrap; any other type makes mgr
			// null and the loop throws.
			UltraToolbarsManagerWrap	mgr = tool.ToolbarsManager as UltraToolbarsManagerWrap;
			foreach (UltraToolbarsManagerWrap wrap in mgr.Manager.ManagerWraps)
			{
				if (wrap.Tools.Exists(tool.Key))
				{
					// All events are switched off on each wrap while its list changes, so filling
					// or clearing the list in code never looks like a user choice. Nothing
					// restores them if the change throws.
					wrap.EventManager.AllEventsEnabled = false;

					// A tool with this key that is not a ComboBoxTool is skipped in that wrap.
					if (wrap.Tools[tool.Key] is ComboBoxTool t)
						t.ValueList.ValueListItems.Clear();

					wrap.EventManager.AllEventsEnabled = true;
				}
			}
		}
		#endregion ClearItems
		#region ItemCount

		public int ItemCount
		{
			// Reads count, items and indexes from this wrap's tool only; every method that
			// changes the list changes it in every wrap, so the numbers agree.
			get { return GetComboBoxTool().ValueList.ValueListItems.Count; }
		}
		#endregion ItemCount
		#region GetItemValue
		public object GetItemValue(int index)
		{
			return GetComboBoxTool().ValueList.ValueListItems[index].DataValue;
		}
		#endregion GetItemValue
		#region GetItemDisplayText
		public string GetItemDisplayText(int index)
		{
			return GetComboBoxTool().ValueList.ValueListItems[index].DisplayText;
		}
		#endregion GetItemDisplayText
		#region IndexOf
		/// <summary>
		/// Returns -1 when no item has the given data value.
		/// </summary>
		public int IndexOf(object value)
		{
			ValueList	vl = GetComboBoxTool().ValueList;
			ValueListItem	vli = vl.FindByDataValue(value);
			if (null == vli)
				return -1;
			return vl.ValueListItems.IndexOf(vli);
		}
		#endregion
		#region AddItem
		public void AddItem(object item, string displayText)
		{
			UltraToolbarsManagerWrap	mgr = tool.ToolbarsManager as UltraToolbarsManagerWrap;
			foreach (UltraToolbarsManagerWrap wrap in mgr.Manager.ManagerWraps)
			{
				if (wrap.Tools.Exists(tool.Key))
				{
					wrap.EventManager.AllEventsEnabled = false;

					if (wrap.Tools[tool.Key] is ComboBoxTool t)
						t.ValueList.ValueListItems.Add(item, displayText);

					wrap.EventManager.AllEventsEnabled = true;
				}
			}
		}
		#endregion AddItem
		#region Remove
		public void Remove(object item)
		{
			UltraToolbarsManagerWrap	mgr = tool.ToolbarsManager as UltraToolbarsManagerWrap;
			foreach (UltraToolbarsManagerWrap wrap in mgr.Manager.ManagerWraps)
			{
				if (wrap.Tools.Exists(tool.Key))
				{
					wrap.EventManager.AllEventsEnabled = false;

					if (wrap.Tools[tool.Key] is ComboBoxTool t)
						t.ValueList.ValueListItems.Remove(item);

					wrap.EventManager.AllEventsEnabled = true;
				}
			}
		}
		#endregion
		#region RemoveAt
		public void RemoveAt(int index)
		{
			UltraToolbarsManagerWrap	mgr = tool.ToolbarsManager as UltraToolbarsManagerWrap;
			foreach (UltraToolbarsManagerWrap wrap in mgr.Manager.ManagerWraps)
			{
				if (wrap.Tools.Exists(tool.Key))
				{
					wrap.EventManager.AllEventsEnabled = false;

					if (wrap.Tools[tool.Key] is ComboBoxTool t)
						t.ValueList.ValueListItems.RemoveAt(index);

					wrap.EventManager.AllEventsEnabled = true;
				}
			}
		}
		#endregion
		#region SelectedIndex
		public int SelectedIndex
		{
			get { return GetComboBoxTool().SelectedIndex; }
			set
			{
				UltraToolbarsManagerWrap	mgr = tool.ToolbarsManager as UltraToolbarsManagerWrap;
				foreach (UltraToolbarsManagerWrap wrap in mgr.Manager.ManagerWraps)
				{
					if (wrap.Tools.Exists(tool.Key))
					{
						wrap.EventManager.AllEventsEnabled = false;

						if (wrap.Tools[tool.Key] is ComboBoxTool t)
							t.SelectedIndex = value;

						wrap.EventManager.AllEventsEnabled = true;
					}
				}
			}
		}
		#endregion SelectedIndex
		#region SelectedValue

		public object SelectedItem
		{
			get
			{
				ComboBoxTool	t = GetComboBoxTool();
				// Returns the selected item's data value, not the ValueListItem, so callers work
				// with the same objects they passed to AddItem. When nothing is selected it
				// returns null.
				ValueListItem	vli = t.SelectedItem as ValueListItem;
				if (null == vli)
					return null;
				return vli.DataValue;
			}
			set
			{
				UltraToolbarsManagerWrap	mgr = tool.ToolbarsManager as UltraToolbarsManagerWrap;
				foreach (UltraToolbarsManagerWrap wrap in mgr.Manager.ManagerWraps)
				{
					if (wrap.Tools.Exists(tool.Key))
					{
						wrap.EventManager.AllEventsEnabled = false;

						if (wrap.Tools[tool.Key] is ComboBoxTool t)
							t.SelectedItem = t.ValueList.FindByDataValue(value);

						wrap.EventManager.AllEventsEnabled = true;
					}
				}
			}
		}
		#endregion SelectedValue
		#region IsDroppedDown
		public bool IsDroppedDown
		{
			get
			{
				ComboBoxTool	t = GetComboBoxTool();
				IValueList		vl = (null == t) ? null : t.ValueList;
				if (null == vl)
					return false;
				return vl.IsDroppedDown;
			}
		}
		#endregion IsDroppedDown
		#region CloseDropdown
		public void CloseDropdown()
		{
			ComboBoxTool	t = GetComboBoxTool();
			IValueList		vl = (null == t) ? null : t.ValueList;
			if (null != vl)
				vl.CloseUp();
		}
		#endregion CloseDropdown
		#region BeforeToolDropdown
		public void BeforeToolDropdown(
			IToolBeforeDropdownHandler	handler,
			bool						add)
		{
			// Removing with add set to false only works if the manager compares delegates by
			// target and method, because a new delegate is built on each call.
			var		del = new ToolbarsManagerBase.ToolMethod(handler.Dropdown);
			if (add)
			{
				m_manager.AddToolEventHandler(
					Id,
					ToolbarsManagerBase.EvtKeyBeforeToolDropdown,
					del
				);
			}
			else
			{
				m_manager.RemoveToolEventHandler(
					Id,
					ToolbarsManagerBase.EvtKeyBeforeToolDropdown,
					del
				);
			}
		}
		#endregion BeforeToolDropdown
	}
	#endregion

	#region CustomTools
	/// <summary>
	/// Deserializes an XML file to specify additional tools to be
	/// inserted or removed after the default toolbars have been
	/// loaded.
	/// </summary>
	/// <remarks>
	/// The <see cref="CustomTools"/> are a part of the framework's
	/// mechanism to customize the toolbar and navigation pane based
	/// on features supported by the source.  The properties and
	/// constructors are considered implementation detail and are
	/// not designed to be called directly.  In addition, the
	/// <see cref="CustomToolElementBase"/> and its derivatives
	/// are also not designed to be used directly.  Changes to the
	/// interface will not be considered breaking changes to the
	/// API.  The only supported mechanism to manipulate the
	/// toolbar and navigation pane is the XML.
	/// </remarks>
	public class CustomTools
	{
		#region Member Variables

		/// <summary>
		/// Holds insert and remove elements in document order, and is null when the document has
		/// neither.
		/// </summary>
		private CustomToolElementBase[]		m_elements;

		#endregion Member Variables

		/// <summary>
		/// Evaluates the tools in the specified stream and applies
		/// the instructions to the given manager.
		/// </summary>
		/// <param name="stream">
		/// The stream containing the customizations.
		/// </param>
		/// <param name="manager">
		/// A valid instance of the <see cref="ToolbarsManagerBase"/>.
		/// </param>
		/// <param name="instrument">
		/// The unique key that identifies the instrument.
		/// </param>
		/// <remarks>
		/// The stream must contain a valid XML document with the
		/// specifications to customize the tools.
		/// </remarks>
		/// <example>
		/// <code>
		/// Stream	stream = new Context("SourceTools.dll").ResourceStream(
		/// 	"Agilent.MassSpectrometry.Software.Tools.Source.ESI.xml"
		/// );
		/// ToolbarsManagerBase	toolbars = new Toolbars(...);
		/// CustomTools.Evaluate(stream, toolbars, "SOURCE_PCI");
		/// </code>
		/// </example>
		public static void Evaluate(Stream stream, ToolbarsManagerBase manager, string instrument)
		{
			// The whole stream is read as one CustomTools document, and malformed XML throws
			// before any element is applied. The stream is not closed here, so the caller still
			// owns it.
			XmlSerializer	ser = new XmlSerializer(typeof(CustomTools));
			CustomTools		d = (CustomTools)ser.Deserialize(stream);
			d.Evaluate(manager, instrument, null);
		}

		/// <summary>
		/// Evaluates the tools in the specified stream and applies
		/// the instructions to the given manager and navigation pane.
		/// </summary>
		/// <param name="stream">
		/// The stream containing the customizations.
		/// </param>
		/// <param name="manager">
		/// A valid instance of the <see cref="ToolbarsManagerBase"/>.
		/// </param>
		/// <param name="instrument">
		/// The unique key that identifies the instrument.
		/// </param>
		/// <param name="explorerBar">
		/// A valid instance of the <see cref="UltraExplorerBar"/>.
		/// </param>
		/// <remarks>
		/// The stream must contain a valid XML document with the
		/// specifications to customize the tools.
		/// </remarks>
		/// <example>
		/// <code>
		/// Stream	stream = new Context("SourceTools.dll").ResourceStream(
		/// 	"Agilent.MassSpectrometry.Software.Tools.Source.ESI.xml"
		/// );
		/// ToolbarsManagerBase	toolbars = new Toolbars(...);
		/// Navigation navigation = new Navigation();
		/// CustomTools.Evaluate(stream, toolbars, "SOURCE_PCI", navigation.Bar);
		/// </code>
		/// </example>
		public static void Evaluate(Stream stream, ToolbarsManagerBase manager, string instrument, UltraExplorerBar explorerBar)
		{
			XmlSerializer	ser = new XmlSerializer(typeof(CustomTools));
			CustomTools		d = (CustomTools)ser.Deserialize(stream);
			d.Evaluate(manager, instrument, explorerBar);
		}

		#region Elements

		/// <summary>
		/// Gets or sets the collection of elements contained in
		/// this document.
		/// </summary>
		/// <value>
		/// An array containing elements of type <see cref="CustomToolElementBase"/>.
		/// </value>
		/// <remarks>
		/// <para>The element collection will be populated by any combination
		/// of <c>&lt;insert&gt;</c> or <c>&lt;remove&gt;</c> elements.</para>
		/// <para>Note to XML serializer:  this library contains classes that
		/// are serializable and are affected by the deserialization attributes
		/// that were applied to them when they were built.  Please initialize
		/// the XML serializer with the following parameters
		/// to override the default behaviors.  <strong>ITEM WARNING: this
		/// procedure is only for third party vendor tools.</strong></para>
		/// <list type="bullet">
		/// <item>typeToBeSerialized=<code>Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar.CustomTools</code></item>
		/// <item>overrides=reference_to_seerializer_attribute_overrides</item>
		/// </list>
		/// </remarks>
		[XmlElement("insert", typeof(InsertTool))]
		[XmlElement("remove", typeof(RemoveTool))]
		public CustomToolElementBase[] Elements
		{
			get { return m_elements; }
			set { m_elements = value; }
		}

		#endregion Elements

		#region EvaluateElements

		/// <summary>
		/// Evaluates the collection of supported <see cref="CustomToolElementBase"/>
		/// objects for the current instrument.
		/// </summary>
		/// <param name="manager">
		/// A valid instance of the <see cref="ToolbarsManagerBase"/>.
		/// </param>
		/// <param name="instrument">
		/// The unique key that identifies the instrument.
		/// </param>
		/// <param name="explorerBar">
		/// A valid instance of the <see cref="UltraExplorerBar"/>.
		/// </param>
		/// <remarks>
		/// Each element in the collection is evaluated and applied to
		/// the specified manager and navigation pane.  The element is
		/// applied only when it is parsed for the specified instrument
		/// and the element has no instrump.
		/// </remarks>
		public void Evaluate(ToolbarsManagerBase manager, string instrument, UltraExplorerBar explorerBar)
		{
			// A document with no insert or remove elements deserializes with a null array, and
			// that is a no-op.
			if (null == m_elements)
				return;

			for (int i=0; i<m_elements.Length; ++i)
			{
				CustomToolElementBase	element = m_elements[i];
				// An empty or null instrument applies only elements that carry no instrument
				// attribute. A named instrument applies only elements whose attribute matches it
				// exactly, with case counting, so generic elements are skipped then. Elements run
				// in document order, so a remove listed after an insert of the same id undoes it.
				if (string.IsNullOrEmpty(instrument))
				{
					if (string.IsNullOrEmpty(element.Instrument))
						element.Evaluate(manager, explorerBar);
				}
				else if (instrument == element.Instrument)
					element.Evaluate(manager, explorerBar);
			}
		}

		#endregion EvaluateElements
	}
	#endregion CustomTools

	#region CustomToolElementBase

	/// <summary>
	/// Defines the base element for all customizer instructions.
	/// Applies to both tools and menus
	/// </summary>
	/// <remarks>
	/// The <see cref="CustomTools"/> are a part of the framework's
	/// mechanism to customize the toolbar and navigation pane based
	/// on features supported by the source.  The properties and
	/// constructors are considered implementation detail and are
	/// not designed to be called directly.  In addition, the
	/// <see cref="CustomToolElementBase"/> and its derivatives
	/// are also not designed to be used directly.  Changes to the
	/// interface will not be considered breaking changes to the
	/// API.  The only supported mechanism to manipulate the
	/// toolbar and navigation pane is the XML.
	/// </remarks>
	public abstract class CustomToolElementBase
	{
		#region Member Variables

		private string		m_instrument;
		private string		m_id;

		#endregion Member Variables

		#region Instrument

		/// <summary>
		/// Gets or sets the name of the platform for which these
		/// instructions will apply.
		/// </summary>
		[XmlAttribute("instrument")]
		public string Instrument
		{
			get { return m_instrument; }
			set { m_instrument = value; }
		}

		#endregion Instrument

		#region Id

		/// <summary>
		/// Gets or sets the ID of the tool to either
		/// insert or remove.
		/// </summary>
		/// <remarks>
		/// This value must be populated and not empty.
		/// </remarks>
		[XmlAttribute("id")]
		public string Id
		{
			get { return m_id; }
			set { m_id = value; }
		}

		#endregion Id

		#region Evaluate

		/// <summary>
		/// Evaluate the tool and apply the appropriate instructions
		/// either to the given toolbar manager.
		/// </summary>
		/// <param name="manager">
		/// A valid instance of the <see cref="ToolbarsManagerBase"/>.
		/// </param>
		/// <param name="explorerBar">
		/// A valid instance of the <see cref="UltraExplorerBar"/>.
		/// </param>
		/// <remarks>
		/// Each element in the collection is evaluated and applied to
		/// the specified manager and navigation pane.  The element is
		/// applied only when it is parsed for the specified instrument
		/// and the element has no instrump.
		/// </remarks>
		internal abstract void Evaluate(ToolbarsManagerBase manager, UltraExplorerBar explorerBar);

		#endregion Evaluate
	}
	#endregion CustomToolElementBase

	#region RemoveTool

	/// <summary>
	/// Defines an element for customizing a toolbar based on the antecedent and
	/// dependent ID of a tool.
	/// </summary>
	/// <remarks>
	/// The <see cref="CustomTools"/> are a part of the framework's
	/// mechanism to customize the toolbar and navigation pane based
	/// on features supported by the source.  The properties and
	/// constructors are considered implementation detail and are
	/// not designed to be called directly.  In addition, the
	/// <see cref="CustomToolElementBase"/> and its derivatives
	/// are also not designed to be used directly.  Changes to the
	/// interface will not be considered breaking changes to the
	/// API.  The only supported mechanism to manipulate the
	/// toolbar and navigation pane is the XML.
	/// </remarks>
	public class RemoveTool : CustomToolElementBase
	{
		#region Member Variables

		private string		m_parent;

		#endregion Member Variables

		#region Parent

		/// <summary>
		/// Gets or sets the ID of the parent tool in which to
		/// insert or remove the element.
		/// </summary>
		/// <remarks>
		/// <para>This property is useful when removing sub-elements
		/// of a tool menu.</para>
		/// <para>If this property is not populated or is empty
		/// then only the main tool collection will be scanned
		/// to remove the tool.</para>
		/// </remarks>
		[XmlAttribute("parent")]
		public string Parent
		{
			get { return m_parent; }
			set { m_parent = value; }
		}

		#endregion Parent

		#region Evaluate

		/// <summary>
		/// Process the instructions in this element to remove
		/// the the ID in the specified parent.
		/// </summary>
		/// <param name="manager">
		/// A valid instance of the <see cref="ToolbarsManagerBase"/>.
		/// </param>
		/// <param name="explorerBar">
		/// A valid instance of the <see cref="UltraExplorerBar"/>.
		/// </param>
		/// <remarks>
		///		<para>
		///		This method should only be called once per instance of the
		///	    <see cref="ToolbarsManagerBase"/> because it is actually applying
		///	    the instructions to the tool collection.  Once this element has
		///		successfully been processed, it is recommended to unbound the
		///		handler from the manager.
		///		</para>
		///		<para>
		///		Because of the rules about disabling tool events in effect
		///		during construction of a form or user control, it is recommended
		///		that all custom tools be added after all default tools have
		///		been evaluated and/or populated.  This method should not be
		///		called until most stable state of the toolbar environment is
		///		in place.
		///		</para>
		/// </remarks>
		internal override void Evaluate(
			ToolbarsManagerBase	manager,
			UltraExplorerBar	explorerBar)
		{
			// A null explorer bar selects the toolbar manager as the target; otherwise only the
			// explorer bar is changed and the manager is not touched.
			if (null == explorerBar)
			{
				// With no Parent the tool is removed from the manager's main collection. With a
				// Parent, only that popup menu loses its entry, and a Parent that is missing or is
				// not a popup menu is ignored.
				if (string.IsNullOrEmpty(Parent))
				{
					manager.RemoveTool(Id);
				}
				else if (manager.ContainsTool(Parent))
				{
					IPopupMenuToolState	s = manager.GetTool(Parent) as IPopupMenuToolState;
					if (null != s)
						s.Remove(Id);
				}
			}
			else
			{
				if (string.IsNullOrEmpty(Parent))
				{
					// With no Parent, every group that holds the id loses that item, not just the
					// first one found.
					foreach (UltraExplorerBarGroup g in explorerBar.Groups)
					{
						if (g.Items.Exists(Id))
							g.Items.Remove(g.Items[Id]);
					}
				}
				else if (explorerBar.Groups.Exists(Parent))
				{
					UltraExplorerBarGroup	g = explorerBar.Groups[Parent];
					if (g.Items.Exists(Id))
						g.Items.Remove(g.Items[Id]);
				}
			}
		}
		#endregion Evaluate
	}
	#endregion RemoveTool

	#region InsertTool

	/// <summary>
	/// Defines an element for customizing a toolbar based on the antecedent and
	/// dependent ID of a tool.
	/// </summary>
	/// <remarks>
	/// The <see cref="CustomTools"/> are a part of the framework's
	/// mechanism to customize the toolbar and navigation pane based
	/// on features supported by the source.  The properties and
	/// constructors are considered implementation detail and are
	/// not designed to be called directly.  In addition, the
	/// <see cref="CustomToolElementBase"/> and its derivatives
	/// are also not designed to be used directly.  Changes to the
	/// interface will not be considered breaking changes to the
	/// API.  The only supported mechanism to manipulate the
	/// toolbar and navigation pane is the XML.
	/// </remarks>
	public class InsertTool : CustomToolElementBase
	{
		#region Member Variables

		private string		m_parent;
		private string		m_after;

		#endregion Member Variables

		#region Parent

		/// <summary>
		/// Gets or sets the ID of the parent tool in which to
		/// insert or remove the element.
		/// </summary>
		/// <remarks>
		/// <para>This property is useful when inserting sub-elements
		/// of a tool menu.</para>
		/// <para>If this property is not populated or is empty
		/// then only the main tool collection will be scanned
		/// to locate the antecedent ID.</para>
		/// </remarks>
		[XmlAttribute("parent")]
		public string Parent
		{
			get { return m_parent; }
			set { m_parent = value; }
		}

		#endregion Parent

		#region After

		/// <summary>
		/// Gets or sets the identifier of the tool on which to base
		/// the insertion of this tool.
		/// </summary>
		/// <remarks>
		/// This property must be specified to insert or remove a
		/// dependent tool.
		/// </remarks>
		/// <value>
		/// A string representing the ID of a tool to examine
		/// to locate the position in the <see cref="ToolbarsCollection"/>
		/// in which to insert a new <see cref="ToolBase"/> instance.
		/// </value>
		[XmlAttribute("after")]
		public string After
		{
			get { return m_after; }
			set { m_after = value; }
		}

		#endregion After

		#region Evaluate

		/// <summary>
		/// Process the instructions in this element to remove
		/// or insert tools into the specified parent.
		/// </summary>
		/// <param name="manager">
		/// A valid instance of the <see cref="ToolbarsManagerBase"/>.
		/// </param>
		/// <remarks>
		///		<para>
		///		This method should only be called once per instance of the
		///	    <see cref="ToolbarsManagerBase"/> because it is actually applying
		///	    the instructions to the tool collection.  Once this element has
		///		successfully been processed, it is recommended to unbound the
		///		handler from the manager.
		///		</para>
		///		<para>
		///		Because of the rules about disabling tool events in effect
		///		during construction of a form or user control, it is recommended
		///		that all custom tools be added after all default tools have
		///		been evaluated and/or populated.  This method should not be
		///		called until most stable state of the toolbar environment is
		///		in place.
		///		</para>
		/// </remarks>
		internal override void Evaluate(
			ToolbarsManagerBase	manager,
			UltraExplorerBar	explorerBar)
		{
			if (null == explorerBar)
			{
				// Insertion needs a Parent. If it is null, empty, missing or not a popup menu,
				// nothing is inserted, because there is no main-collection fallback as in
				// RemoveTool.
				if (manager.ContainsTool(Parent))
				{
					IPopupMenuToolState	s = manager.GetTool(Parent) as IPopupMenuToolState;
					if (null != s)
					{
						//
						// The default is to place the new tool at the
						// beginning of the menu.
						//
						int	index = string.IsNullOrEmpty(After) ? -1 : s.IndexOf(After);
						// A missing or empty After gives -1, and a tool IndexOf cannot find also
						// gives -1; both land at position 0. A match inserts one past it: After
						// at index 3 puts the new tool at 4.
						if (0 > index)
							s.Insert(Id, 0);
						else
							s.Insert(Id, index + 1);
					}
				}
			}
			else
			{
				if (explorerBar.Groups.Exists(Parent))
				{
					UltraExplorerBarGroup	g = explorerBar.Groups[Parent];

					//
					// The default is to place the new tool at the
					// beginning of the menu.
					//
					int	index = string.IsNullOrEmpty(After) ? -1 : g.Items.IndexOf(After);
					UltraExplorerBarItem	item;
					// As in the toolbar branch, a match inserts one past it, and no match puts
					// the new item first.
					if (0 > index)
						item = g.Items.Insert(0, Id);
					else
						item = g.Items.Insert(index + 1, Id);

					// The item's text, tooltip, style and image are copied from the toolbar tool
					// with the same key. When the manager has no such tool, the item keeps only
					// its key and the default look.
					ToolBase	tool = manager.GetRepresentativeTool(Id);
					if (null != tool)
					{
						if (tool is StateButtonTool)
							item.Settings.Style = ItemStyle.StateButton;
						// The ampersand is removed from the caption because in a toolbar caption
						// it marks the mnemonic letter, and the explorer bar would show it as
						// plain text.
						item.Text = tool.SharedProps.Caption.Replace("&", string.Empty);
						item.ToolTipText = tool.SharedProps.ToolTipText;
						// A tool without a small image gets the "*Empty*" image from the manager's
						// list, so items with and without images still line up. That key must
						// exist in ImageListSmall.
						if (null == tool.SharedProps.AppearancesSmall.Appearance.Image)
							item.Settings.AppearancesSmall.Appearance.Image = manager.ImageListSmall.Images[ToolbarsManagerBase.EmptyImage];
						else
							item.Settings.AppearancesSmall.Appearance.Image = tool.SharedProps.AppearancesSmall.Appearance.Image;
					}
				}
			}
		}

		#endregion Evaluate
	}
	#endregion InsertTool

	#region ExplorerBarItemState
	/// <summary>
	/// Gives a navigation-pane item the same check-tool surface as a toolbar state button, so
	/// callers can treat both alike.
	/// </summary>
	internal class ExplorerBarItemState : ToolStateBase, ICheckToolState
	{
		#region Private Members

		UltraExplorerBarItem	m_item;

		#endregion Private Members

		//
		// Properties
		//

		#region Item
		internal UltraExplorerBarItem Item
		{
			set { m_item = value; }
		}
		#endregion Item

		#region Id
		public string Id
		{
			get { return m_item.Key; }
		}
		#endregion Id

		#region Enabled
		public bool Enabled
		{
			// Only an explicit False reads as disabled; Default, the state every item starts in,
			// is shown enabled.
			get { return DefaultableBoolean.False != m_item.Settings.Enabled; }
			set
			{
				m_item.Settings.Enabled = value ? DefaultableBoolean.True : DefaultableBoolean.False;
			}
		}
		#endregion Enabled

		#region Checked
		public bool Checked
		{
			get { return m_item.Checked;}
			set
			{
				// Every explorer bar event is muted, not only the click, so setting Checked from
				// code raises no item events. Unlike CheckToolState, this happens even when the
				// value is unchanged.
				m_item.ExplorerBar.EventManager.SetEnabled(
					UltraExplorerBarEventGroups.AllEvents, false
				);
				try
				{
					m_item.Checked = value;
				}
				finally
				{
					m_item.ExplorerBar.EventManager.SetEnabled(
						UltraExplorerBarEventGroups.AllEvents, true
					);
				}
			}
		}
		#endregion Checked

		#region Bounds
		public System.Drawing.Rectangle Bounds
		{
			get
			{
				Rectangle	r = m_item.UIElement.Rect;
				// UIElement.Rect is relative to the explorer bar, so it is converted to screen
				// coordinates to match toolbar tool bounds. This needs the item to be shown;
				// without a UI element it throws.
				return m_item.ParentCollection.ExplorerBar.RectangleToScreen(r);
			}
		}
		#endregion Bounds

		#region Tooltip
		public string Tooltip
		{
			get { return m_item.ToolTipText; }
			set { m_item.ToolTipText = value; }
		}
		#endregion Tooltip
	}
	#endregion ExplorerBarItemState

	#region PopupMenuToolState
	//
	// Declaration
	//
	internal class PopupMenuToolState : ToolState, IPopupMenuToolState
	{
		#region Private Members

		ToolbarsManagerBase	m_manager;

		#endregion Private Members

		#region Construction
		internal PopupMenuToolState(ToolbarsManagerBase manager)
		{
			m_manager = manager;
		}
		#endregion Construction

		#region ShowPopupMenu
		void IPopupMenuToolState.ShowPopupMenu()
		{
			PopupMenuTool	t = (PopupMenuTool)tool;
			t.ShowPopup();
		}
		#endregion ShowPopupMenu
		#region Count
		int IPopupMenuToolState.Count
		{
			get { return ((PopupMenuTool)tool).Tools.Count; }
		}
		#endregion Count
		#region IndexOf
		int IPopupMenuToolState.IndexOf(string id)
		{
			PopupMenuTool	t = (PopupMenuTool)tool;
			return t.Tools.IndexOf(id);
		}
		#endregion IndexOf
		#region Item
		IToolState IPopupMenuToolState.this[int index]
		{
			get
			{
				PopupMenuTool	t = (PopupMenuTool)tool;
				UltraToolbarsManagerWrap mgr = t.ToolbarsManager as UltraToolbarsManagerWrap;
				// A new state wrapper is built on each access, so two reads of the same entry give
				// different objects.
				return mgr.Manager.CreateToolState(t.Tools[index]);
			}
		}
		IToolState IPopupMenuToolState.this[string key]
		{
			get
			{
				PopupMenuTool	t = (PopupMenuTool)tool;
				UltraToolbarsManagerWrap mgr = t.ToolbarsManager as UltraToolbarsManagerWrap;
				return mgr.Manager.CreateToolState(t.Tools[key]);
			}
		}
		#endregion Item
		#region Clear

		void IPopupMenuToolState.Clear()
		{
			((PopupMenuTool)tool).Tools.Clear();
		}
		#endregion Clear

		#region Add
		public void Add(string id)
		{
			PopupMenuTool	t = (PopupMenuTool)tool;
			t.Tools.AddTool(id);
		}
		#endregion Add

		#region InsertSeparator
		public void InsertSeparator(int index)
		{
			PopupMenuTool	t = (PopupMenuTool)tool;
			// No separate separator tool is added. The tool at index is marked first in its group,
			// so the separator shows above it. The index must already exist.
			t.Tools[index].InstanceProps.IsFirstInGroup = true;
		}
		#endregion InsertSeparator

		#region Insert
		public void Insert(string id, int index)
		{
			PopupMenuTool	t = (PopupMenuTool)tool;
			t.Tools.InsertTool(index, id);
		}

		#endregion Insert

		#region Remove
		void IPopupMenuToolState.Remove(string id)
		{
			PopupMenuTool	t = (PopupMenuTool)tool;
			int				index = t.Tools.IndexOf(id);
			// An id that is not in the menu is ignored instead of throwing.
			if (0 <= index)
				t.Tools.RemoveAt(index);
		}
		#endregion Remove
		#region RemoveAt
		void IPopupMenuToolState.RemoveAt(int index)
		{
			((PopupMenuTool)tool).Tools.RemoveAt(index);
		}
		#endregion RemoveAt

		#region BeforeToolDropdown
		void IPopupMenuToolState.BeforeToolDropdown(
			IToolBeforeDropdownHandler	handler,
			bool						add)
		{
			var		del = new ToolbarsManagerBase.ToolMethod(handler.Dropdown);
			if (add)
			{
				m_manager.AddToolEventHandler(
					Id,
					ToolbarsManagerBase.EvtKeyBeforeToolDropdown,
					del
				);
			}
			else
			{
				m_manager.RemoveToolEventHandler(
					Id,
					ToolbarsManagerBase.EvtKeyBeforeToolDropdown,
					del
				);
			}
		}
		#endregion BeforeToolDropdown
	}
	#endregion PopupMenuToolState

	#region TextBoxToolState
	internal class TextBoxToolState : ToolState, ITextBoxToolState
	{
		#region Private Members

		private TextBoxTool GetTextBoxTool()
		{
			return (TextBoxTool)tool;
		}

		/// <summary>
		/// The editor exists only while the tool is drawn and its first child element is a text
		/// editor. Otherwise null is returned, and IsReadOnly then reads false and ignores writes.
		/// </summary>
		private EditorWithText GetTextEditor()
		{
			TextBoxTool	t = GetTextBoxTool();
			if (null == t.UIElement)
				return null;
			if (!t.UIElement.HasChildElements)
				return null;
			EditorWithTextUIElement editor = t.UIElement.ChildElements[0]
				as EditorWithTextUIElement;
			if (null == editor)
				return null;
			return editor.Editor as EditorWithText;
		}

		#endregion Private Members

		#region Text
		string ITextBoxToolState.Text
		{
			get
			{
				return GetTextBoxTool().Text;
			}
			set
			{
				// All toolbar events are muted while the text is set from code. Without a
				// try/finally, an exception from the setter leaves them off.
				tool.ToolbarsManager.EventManager.SetEnabled(
					EventGroups.AllEvents, false
				);
				GetTextBoxTool().Text = value;
				tool.ToolbarsManager.EventManager.SetEnabled(
					EventGroups.AllEvents, true
				);
			}
		}
		#endregion Text
		#region IsReadOnly
		bool ITextBoxToolState.IsReadOnly
		{
			get
			{
				EditorWithText editor = GetTextEditor();
				if (null == editor)
					return false;
				return editor.TextBox.ReadOnly;
			}
			set
			{
				EditorWithText editor = GetTextEditor();
				if (null != editor)
					editor.TextBox.ReadOnly = value;
			}
		}
		#endregion IsReadOnly
		#region IsInEdit
		bool ITextBoxToolState.IsInEdit
		{
			get
			{
				// GetTextBoxTool casts directly and never returns null, so this check only matters
				// if tool itself is null.
				TextBoxTool	t = GetTextBoxTool();
				if (null == t)
					return false;
				return t.IsInEditMode;
			}
		}
		#endregion IsInEdit
	}
	#endregion TextBoxToolState

	#region Toolbar
	/// <summary>
	/// Thin wrapper over one UltraToolbar. AddTool requires that the id already exists in the
	/// manager's tool collection.
	/// </summary>
	internal class ToolbarImpl : IToolbar
	{
		#region Member Variables

		private UltraToolbar		m_toolbar;

		#endregion Member Variables

		#region Construction
		internal ToolbarImpl(UltraToolbar t)
		{
			m_toolbar = t;
		}
		#endregion Construction

		#region Caption
		string IToolbar.Caption
		{
			get { return m_toolbar.Text; }
		}
		#endregion Caption
		#region Visible
		bool IToolbar.Visible
		{
			get { return m_toolbar.Visible; }
			set { m_toolbar.Visible = value; }
		}
		#endregion Visible
		#region IsMenu
		bool IToolbar.IsMenuBar
		{
			get { return m_toolbar.IsMainMenuBar; }
		}
		#endregion IsMenu
		#region AddTool
		void IToolbar.AddTool(string id)
		{
			m_toolbar.Tools.AddTool(id);
		}
		#endregion AddTool
	}
	#endregion Toolbar
}
