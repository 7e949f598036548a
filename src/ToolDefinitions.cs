/*
 * Describes toolbars, menus, context menus and their tools as XML embedded in an assembly, and
 * turns those descriptions into Infragistics toolbar and explorer bar objects. An assembly-level
 * attribute names the embedded resources. GetAttribute finds that attribute, and its load methods
 * deserialize the Tools and ExplorerBarDefinition roots. Each definition then registers itself
 * through three AddTo overloads: into a ToolbarsManagerBase, which creates shared tools in each
 * manager wrap; into a ToolsCollection, which places per-toolbar instances; and into an explorer
 * bar group. Captions, tooltips, category captions and images fall back from XML attributes to
 * resource entries keyed by the Id. A static flag set by a separator marks the next menu-based
 * tool instance as the first in its group.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
	/// <summary>
	/// ツール／ワークスペースの定義が埋め込まれたアセンブリを表す属性です。
	/// この属性は Assembly ターゲットのみに設定可能です。
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ToolDefinitionAssemblyAttribute : Attribute
	{
		/// <summary>
		/// Manifest resource name read by LoadDefinitions; the XML stored there must have a Tools
		/// root element to deserialize into ToolDefinitions.
		/// </summary>
		private string m_toolDefinitionResource;
		/// <summary>
		/// Manifest resource name read by LoadMethodDefinitions; its XML root must be
		/// ExplorerBarDefinition.
		/// </summary>
		private string m_methodNavigatorResource;
		/// <summary>
		/// Base name handed to the ResourceManager built in GetToolResource; captions, tooltips,
		/// category captions and images are later looked up through a manager's ResourceManager by
		/// key.
		/// </summary>
		private string m_toolResource;

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public ToolDefinitionAssemblyAttribute()
		{
		}

		/// <summary>
		/// ツール／ワークスペースの定義が埋め込まれたリソース名を取得／設定します。
		/// </summary>
		public string ToolDefinitionResourceName
		{
			get { return m_toolDefinitionResource; }
			set { m_toolDefinitionResource = value; }
		}

		/// <summary>
		/// メソッドナビゲータのツリー構成定義が埋め込まれたリソース名を取得／設定します。
		/// </summary>
		public string MethodNavigatorResourceName
		{
			get { return m_methodNavigatorResource; }
			set { m_methodNavigatorResource = value; }
		}

		/// <summary>
		/// ツールフレームワークの Resx 形式のリソース名を取得／設定します。
		/// </summary>
		public string ToolResourceName
		{
			get { return m_toolResource; }
			set { m_toolResource = value; }
		}

		/// <summary>
		/// 引数に指定されたアセンブリに定義されている属性を返します。
		/// </summary>
		/// <param name="assembly">ツール／ワークスペース定義属性が定義されたアセンブリ</param>
		/// <returns>アセンブリにツール／ワークスペース定義属性が設定されていない場合はnull、設定されている場合はツール／ワークスペース定義属性の値</returns>
		public static ToolDefinitionAssemblyAttribute GetAttribute(System.Reflection.Assembly assembly)
		{
			if (assembly == null)
				throw new ArgumentNullException("assembly");

			// With inherit set to false, the array holds every instance of this attribute applied
			// directly to the assembly.
			object[] attributes = assembly.GetCustomAttributes(typeof(ToolDefinitionAssemblyAttribute), false);
			// Exactly one instance is accepted; an assembly with none, or with several, yields
			// null rather than an arbitrary pick.
			if (attributes == null || 1 != attributes.Length)
				return null;

			// The as cast also yields null if the element is not of this type.
			return attributes[0] as ToolDefinitionAssemblyAttribute;
		}

		/// <summary>
		/// 属性に定義されているツール／ワークスペースの定義をロードします。
		/// </summary>
		/// <param name="assembly">ロードの対象となるアセンブリ</param>
		/// <returns>ツールフレームワークのツリー構成定義</returns>
		public ToolDefinitions LoadDefinitions(System.Reflection.Assembly assembly)
		{
			if (assembly == null)
				throw new ArgumentNullException("assembly");

			// The using block closes the resource stream after deserialization, whether
			// deserialization succeeds or throws.
			using (System.IO.Stream stream = assembly.GetManifestResourceStream(m_toolDefinitionResource))
			{
				// A new serializer is built on each call; the XmlElement attributes on
				// ToolDefinitions and its members decide which element names map to which
				// definition classes.
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ToolDefinitions));
				return (ToolDefinitions) serializer.Deserialize(stream);
			}
		}

		/// <summary>
		/// 属性に定義されているメソッドナビゲータの定義をロードします。
		/// </summary>
		/// <param name="assembly">ロードの対象となるアセンブリ</param>
		/// <returns>メソッドナビゲータのツリー構成定義</returns>
		public ExplorerBarDefinition LoadMethodDefinitions(System.Reflection.Assembly assembly)
		{
			if (assembly == null)
				throw new ArgumentNullException("assembly");

			// Same pattern as LoadDefinitions, but it reads the method navigator resource and
			// deserializes it as ExplorerBarDefinition.
			using (System.IO.Stream stream = assembly.GetManifestResourceStream(m_methodNavigatorResource))
			{
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ExplorerBarDefinition));
				return (ExplorerBarDefinition) serializer.Deserialize(stream);
			}
		}

		/// <summary>
		/// 指定された Assembly に関連付けられているリソースビューを返します。
		/// </summary>
		/// <param name="assembly">ツール／ワークスペースの UI のリソースが含まれるアセンブリ</param>
		/// <returns>アセンブリに埋め込まれているリソースビュー</returns>
		public System.Resources.ResourceManager GetToolResource(System.Reflection.Assembly assembly)
		{
			// A fresh ResourceManager is created on every call, so a caller that wants one shared
			// instance must keep the returned object.
			return new System.Resources.ResourceManager(m_toolResource, assembly);
		}
	}

	/// <summary>
	/// ツールフレームワークのツリー構成定義に対応します。
	/// </summary>
	[System.Xml.Serialization.XmlRoot("Tools")]
	public class ToolDefinitions
	{
		private CategoryToolHandler[] m_categoryHandlers;
		private ToolHandler[] m_toolHandlers;
		/// <summary>
		/// MenuBar and Toolbar elements share this one array in document order; the element name
		/// decides whether a MenuBarDefinition or a plain ToolbarDefinition is created.
		/// </summary>
		private ToolbarDefinition[] m_toolbars;
		private ContextMenuDefinition[] m_contextMenus;

		/// <summary>
		/// カテゴリハンドラのリストを取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlElement("CategoryHandler")]
		public CategoryToolHandler[] CategoryToolHandlers
		{
			get { return m_categoryHandlers; }
			set { m_categoryHandlers = value; }
		}

		/// <summary>
		/// ツールハンドラのリストを取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlElement("ToolHandler")]
		public ToolHandler[] ToolHandlers
		{
			get { return m_toolHandlers; }
			set { m_toolHandlers = value; }
		}

		/// <summary>
		/// ツールバー、メニューバーのリストを取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlElement("MenuBar", typeof(MenuBarDefinition))]
		[System.Xml.Serialization.XmlElement("Toolbar", typeof(ToolbarDefinition))]
		public ToolbarDefinition[] Toolbars
		{
			get { return m_toolbars; }
			set { m_toolbars = value; }
		}

		/// <summary>
		/// コンテキストメニューの定義のリストを取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlElement("ContextMenu", typeof(ContextMenuDefinition))]
		public ContextMenuDefinition[] ContextMenus
		{
			get { return m_contextMenus; }
			set { m_contextMenus = value; }
		}
	}

	/// <summary>
	/// ツール定義の基本型です。
	/// </summary>
	public abstract class ToolDefinitionBase
	{
		private const string CatWarning = "[WARNING] ToolDefinitionBase";
		private string m_id;
		private string m_caption;
		private string m_tooltip;
		/// <summary>
		/// Defaults to true. The tool therefore shows in the customizer, and MenuDefinition warns
		/// about a missing category, unless the XML sets customizable to false.
		/// </summary>
		private bool m_customizable = true;
		/// <summary>
		/// Width, MinWidth and MaxWidth use 0 to mean unset: instance setup copies each value only
		/// when it is non-zero and otherwise leaves the tool's current value alone.
		/// </summary>
		private int m_width;
		private int m_minWidth;
		private int m_maxWidth;

		/// <summary>
		/// ツールを登録します。
		/// </summary>
		/// <param name="manager">ツールを登録するツールマネージャ</param>
		internal abstract void AddTo(ToolbarsManagerBase manager);

		/// <summary>
		/// ツールを登録します。
		/// </summary>
		/// <param name="tools">ツールを登録するコレクション</param>
		internal abstract void AddTo(Infragistics.Win.UltraWinToolbars.ToolsCollection tools);

		/// <summary>
		/// Explorer バーアイテムを登録します。
		/// </summary>
		/// <param name="manager">ツールバー管理クラス</param>
		/// <param name="group">登録対象の Explorer バーグループ</param>
		internal abstract void AddTo(ToolbarsManagerBase manager, Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup group);

		/// <summary>
		/// ID を取得します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("id")]
		public string Id
		{
			get { return m_id; }
			set { m_id = value; }
		}

		/// <summary>
		/// キャプションを取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("caption")]
		public string Caption
		{
			get { return m_caption; }
			set { m_caption = value; }
		}

		/// <summary>
		/// ツールチップテキストを取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("tooltip")]
		public string Tooltip
		{
			get { return m_tooltip; }
			set { m_tooltip = value; }
		}

		/// <summary>
		/// カスタマイズ可能かどうかを取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("customizable")]
		public bool Customizable
		{
			get { return m_customizable; }
			set { m_customizable = value; }
		}

		/// <summary>
		/// 幅を取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("width")]
		public int Width
		{
			get { return m_width; }
			set { m_width = value; }
		}

		/// <summary>
		/// 最小幅を取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("minWidth")]
		public int MinWidth
		{
			get { return m_minWidth; }
			set { m_minWidth = value; }
		}

		/// <summary>
		/// 最大幅を取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("maxWidth")]
		public int MaxWidth
		{
			get { return m_maxWidth; }
			set { m_maxWidth = value; }
		}

		/// <summary>
		/// キャプションを取得します。
		/// </summary>
		/// <param name="prefix">プレフィクス</param>
		/// <param name="manager">ツールバーマネージャ</param>
		internal string GetCaption(string prefix, ToolbarsManagerBase manager)
		{
			// If the caption if specified, use it.
			if (null != m_caption)
				return m_caption;

			// Try to get the caption from the resource manager.
			System.Resources.ResourceManager resourceMgr = manager.ResourceManager;
			// Without a resource manager the lookup is skipped and the Id fallback below applies.
			if (null != resourceMgr)
			{
				// The key joins prefix, Id and Caption with dots; for example, prefix Tool and Id
				// Save give Tool.Save.Caption.
				string caption = resourceMgr.GetString(prefix + "." + m_id + ".Caption");
				if (null != caption)
					return caption;
			}

			// The warning is written only when neither the definition nor the resources supplied a
			// caption.
			if (ts.TraceWarning)
			{
				System.Diagnostics.Trace.WriteLine("Caption is not specified either in definition or in resource: " + prefix + "." + m_id + ".Caption", CatWarning);
			}

			// Falls back to the Id, so the result is non-null whenever Id is set; OverrideCaptions
			// compares the result with Id to detect this fallback.
			return Id;
		}

		/// <summary>
		/// ツールチップテキストを取得します。
		/// </summary>
		/// <param name="prefix">プレフィクス</param>
		/// <param name="manager">ツールバーマネージャ</param>
		/// <returns>ツールチップテキスト</returns>
		internal string GetTooltipText(string prefix, ToolbarsManagerBase manager)
		{
			// If the tooltip is specified, use it.
			if (null != Tooltip)
				return Tooltip;

			// Try to get the tooltip from the resource manager.
			System.Resources.ResourceManager resourceMgr = manager.ResourceManager;
			if (null != resourceMgr)
			{
				// Same key scheme as GetCaption with a Tooltip suffix; for example, prefix Tool
				// and Id Save give Tool.Save.Tooltip.
				string tooltip = resourceMgr.GetString(prefix + "." + m_id + ".Tooltip");
				if (null != tooltip)
					return tooltip;
			}

			System.Diagnostics.Trace.WriteLineIf(ts.TraceWarning, "Tooltip text is not specified in resource:" + m_id, CatWarning);

			// Like GetCaption, this returns the Id instead of null when nothing is found, so the
			// Id becomes the tooltip text; OverrideTooltipText compares with Id to skip that case.
			return Id;
		}
	}

	/// <summary>
	/// ツールコレクション定義の基本クラスです。
	/// </summary>
	public abstract class ToolCollectionDefinitionBase : ToolDefinitionBase
	{
		private const string CatWarning = "[WARNING] ToolCollectionDefinitionBase";
		/// <summary>
		/// Child definitions in document order, with the element name choosing the subclass;
		/// ContextMenu is not among the element names accepted here.
		/// </summary>
		private ToolDefinitionBase[] m_tools;
		
		/// <summary>
		/// ツールのリストを取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlElement("Button", typeof(ButtonDefinition))]
		[System.Xml.Serialization.XmlElement("Label", typeof(LabelDefinition))]
		[System.Xml.Serialization.XmlElement("TextBox", typeof(TextBoxDefinition))]
		[System.Xml.Serialization.XmlElement("Separator", typeof(SeparatorDefinition))]
		[System.Xml.Serialization.XmlElement("RadioButton", typeof(RadioButtonDefinition))]
		[System.Xml.Serialization.XmlElement("ComboBox", typeof(ComboBoxDefinition))]
		[System.Xml.Serialization.XmlElement("SystemTool", typeof(SystemToolDefinition))]
		[System.Xml.Serialization.XmlElement("CheckButton", typeof(CheckButtonDefinition))]
		[System.Xml.Serialization.XmlElement("Menu", typeof(MenuDefinition))]
		[System.Xml.Serialization.XmlElement("PopupMenu", typeof(PopupMenuDefinition))]
		public ToolDefinitionBase[] Tools
		{
			get { return m_tools; }
			set { m_tools = value; }
		}

		/// <summary>
		/// ツールを登録します。
		/// </summary>
		/// <param name="manager">登録する先のマネージャ</param>
		internal void AddChildrenTo(ToolbarsManagerBase manager)
		{
			// A null array means the definition has no children, and nothing is registered.
			if (null != m_tools)
			{
				foreach (ToolDefinitionBase child in m_tools)
				{
					// Each child registers its shared tool with the manager; a nested collection
					// recurses into its own children through its AddTo.
					child.AddTo(manager);
				}
			}
		}

		/// <summary>
		/// ツールを登録します。
		/// </summary>
		/// <param name="tools">登録する先のコレクション</param>
		internal void AddChildrenTo(Infragistics.Win.UltraWinToolbars.ToolsCollection tools)
		{
			if (null != m_tools)
			{
				foreach (ToolDefinitionBase child in m_tools)
				{
					// Places per-collection instances in order; a SeparatorDefinition child here
					// adds nothing itself and only sets the static flag that the next menu-based
					// instance consumes.
					child.AddTo(tools);
				}
			}
		}
	}

	/// <summary>
	/// ツールバーのセパレータを表します。
	/// </summary>
	public class SeparatorDefinition : ToolDefinitionBase
	{
		/// <summary>
		/// Static flag shared by every definition. A separator in a tools collection sets it, and
		/// the next MenuDefinition.SetupInstanceProperties clears it after marking that tool
		/// IsFirstInGroup. Because the flag is static, it stays set across collections until some
		/// tool consumes it.
		/// </summary>
		internal static bool m_separator;

		/// <summary>
		/// A separator has no shared tool, so registering it with the manager does nothing.
		/// </summary>
		internal override void AddTo(ToolbarsManagerBase manager)
		{
			// Seperatorはツールのコレクションに登録されるので処理なし。
		}

		internal override void AddTo(Infragistics.Win.UltraWinToolbars.ToolsCollection tools)
		{
			// No tool is added; the separator shows up only as a group start on whichever
			// menu-based tool instance is set up next.
			m_separator = true;
		}

		internal override void AddTo(ToolbarsManagerBase manager, Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup group)
		{
			// In an explorer bar group the separator is a real item styled as Separator.
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem item = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem();
			item.Settings.Style = Infragistics.Win.UltraWinExplorerBar.ItemStyle.Separator;
			group.Items.Add(item);
		}
	}

	/// <summary>
	/// ツールバーの定義に対応します。
	/// </summary>
	public class ToolbarDefinition : ToolCollectionDefinitionBase
	{
		private const string CatError = "[ERROR] ToolbarDefinition";
		private string m_pane;
		/// <summary>
		/// The docked row defaults to 1, while MenuBarDefinition's constructor resets it to 0;
		/// column defaults to 0.
		/// </summary>
		private int m_row = 1;
		private int m_column;
		private bool m_visible = true;

		/// <summary>
		/// ペインIDを取得／取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("pane")]
		public string Pane
		{
			get { return m_pane; }
			set { m_pane = value; }
		}

		/// <summary>
		/// Docked Row を取得／取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("row")]
		public int Row
		{
			get { return m_row; }
			set { m_row = value; }
		}

		/// <summary>
		/// Docked Column を取得／取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("column")]
		public int Column
		{
			get { return m_column; }
			set { m_column = value; }
		}

		/// <summary>
		/// 初期表示の状態を取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("visible")]
		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}

		/// <summary>
		/// 生成と登録する。
		/// </summary>
		/// <param name="manager">登録する先のマネージャ</param>
		internal override void AddTo(ToolbarsManagerBase manager)
		{
			// Each toolbar goes to the manager wrap returned for its pane id. An unknown pane logs
			// an error, and the toolbar and all its children are skipped.
			UltraToolbarsManagerWrap targetMgr = manager.GetManagerWrap(m_pane);
			if (null == targetMgr)
			{
				System.Diagnostics.Trace.WriteLineIf(ts.TraceError, "Pane is not registered: id=" + Id + ", pane=" + m_pane, CatError);
				return;
			}

			Infragistics.Win.UltraWinToolbars.UltraToolbar toolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar(Id);

			// Setup properties.
			SetupToolbarProperties(manager, toolbar);

			// The toolbar is added to the pane's manager before its tools. Children are then
			// registered with the whole manager, so their shared tools exist in each wrap before
			// instances are placed on this toolbar.
			targetMgr.Toolbars.Add(toolbar);
			AddChildrenTo(manager);
			AddChildrenTo(toolbar.Tools);
		}

		/// <summary>
		/// ツールを登録する。
		/// </summary>
		/// <param name="tools">登録対象のツールコレクション</param>
		internal override void AddTo(Infragistics.Win.UltraWinToolbars.ToolsCollection tools)
		{
			// Toolbars cannot be placed inside a tool collection or an explorer bar group, so this
			// overload and the next one throw.
			throw new NotSupportedException();
		}

		internal override void AddTo(ToolbarsManagerBase manager, Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup group)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// ツールバーのプロパティをセットアップします。
		/// </summary>
		/// <param name="manager">ツールバーマネージャ</param>
		/// <param name="toolbar">セットアップするツールバー</param>
		internal virtual void SetupToolbarProperties(ToolbarsManagerBase manager, Infragistics.Win.UltraWinToolbars.UltraToolbar toolbar)
		{
			toolbar.DockedColumn = m_column;
			toolbar.DockedRow = m_row;
			toolbar.Visible = m_visible;
			// Uses the Toolbar prefix, for example Toolbar.Main.Caption, and falls back to the Id.
			toolbar.Text = GetCaption("Toolbar", manager);
		}
	}

	/// <summary>
	/// メニューバーの定義に対応します。
	/// </summary>
	public class MenuBarDefinition : ToolbarDefinition
	{
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public MenuBarDefinition()
		{
			// Runs before XmlSerializer applies attributes, so a row attribute in the XML still
			// overrides this 0 default.
			this.Row = 0;
		}

		/// <summary>
		/// ツールバーのプロパティをセットアップします。
		/// </summary>
		/// <param name="manager">ツールバーマネージャ</param>
		/// <param name="toolbar">セットアップするツールバー</param>
		internal override void SetupToolbarProperties(ToolbarsManagerBase manager, Infragistics.Win.UltraWinToolbars.UltraToolbar toolbar)
		{
			base.SetupToolbarProperties(manager, toolbar);
			// Set after the base call, so the menu bar keeps the dock, visibility and caption
			// settings and additionally becomes the main menu bar.
			toolbar.IsMainMenuBar = true;
		}
	}

	/// <summary>
	/// メニューアイテムやボタンの判りが共通に扱うクラスです。
	/// サブメニューを持つ場合は、Tools プロパティに登録します。
	/// </summary>
	public class MenuDefinition : ToolCollectionDefinitionBase
	{
		private const string CatWarning = "[WARNING] MenuDefinition";
		private string m_category;
		private string m_image;
		/// <summary>
		/// The default value is Shortcut.None, which SetupSharedProperties treats as having no
		/// shortcut.
		/// </summary>
		private System.Windows.Forms.Shortcut m_shortcut;
		private bool m_bold;
		private ToolDisplayStyle m_style;

		/// <summary>
		/// カテゴリを取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("category")]
		public string Category
		{
			get { return m_category; }
			set { m_category = value; }
		}

		/// <summary>
		/// イメージのリソース名を取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("image")]
		public string Image
		{
			get { return m_image; }
			set { m_image = value; }
		}

		/// <summary>
		/// 太字表示かどうかを取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("boldtext")]
		public bool BoldText
		{
			get { return m_bold; }
			set { m_bold = value; }
		}

		/// <summary>
		/// ショートカットを取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("shortcut")]
		public System.Windows.Forms.Shortcut Shortcut
		{
			get { return m_shortcut; }
			set { m_shortcut = value; }
		}

		/// <summary>
		/// ツールの表示スタイルを取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("style")]
		public ToolDisplayStyle Style
		{
			get { return m_style; }
			set { m_style = value; }
		}

		/// <summary>
		/// ツール／メニューを生成して、登録する。
		/// </summary>
		/// <param name="manager">登録する先のマネージャ</param>
		internal override void AddTo(ToolbarsManagerBase manager)
		{
			// The Id-to-category pair is recorded with the manager only when a category attribute
			// is present.
			if (null != Category)
			{
				manager.RegisterToolCategory(Id, Category);
			}

			// Children are registered first, so each nested tool Id already exists in every wrap
			// before this menu's popup instances are added below.
			AddChildrenTo(manager);

			// A shared tool is created at most once per manager wrap. A wrap that already has this
			// Id keeps its existing tool, and only that tool's shared properties are applied
			// again.
			foreach (UltraToolbarsManagerWrap toolbarsMgrWrap in manager.ManagerWraps)
			{
				if (!toolbarsMgrWrap.Tools.Exists(Id))
				{
					// Create a tool and insert it.
					Infragistics.Win.UltraWinToolbars.ToolBase nativeTool = CreateTool();
					SetupSharedProperties(manager, nativeTool);
					toolbarsMgrWrap.Tools.Add(nativeTool);

					// Add children.
					Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenu = nativeTool as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
					if (null != popupMenu)
					{
						// Child instances are placed only when the created tool is a popup menu. A
						// subclass that creates another tool type leaves its children registered
						// as shared tools but not placed.
						AddChildrenTo(popupMenu.Tools);
					}

					// Only customizable tools without a category produce this warning.
					if (null == m_category && Customizable)
					{
						System.Diagnostics.Trace.WriteLineIf(ts.TraceWarning, "Category is not specified: " + Id, CatWarning);
					}
				}
				else
				{
					// Applying shared properties again means a later definition with the same Id
					// overwrites the caption, category, shortcut, image, tooltip and customizer
					// visibility.
					SetupSharedProperties(manager, toolbarsMgrWrap.Tools[Id]);
					// Set-uped already.
				}
			}
		}

		/// <summary>
		/// ツールを登録する。
		/// </summary>
		/// <param name="tools">登録する先</param>
		internal override void AddTo(Infragistics.Win.UltraWinToolbars.ToolsCollection tools)
		{
			// Each collection gets its own tool object with this Id, and per-instance settings are
			// applied to it before it is added.
			Infragistics.Win.UltraWinToolbars.ToolBase nativeTool = CreateTool();

			// Setup properties.
			SetupInstanceProperties(nativeTool);

			// Add the tool.
			tools.Add(nativeTool);
		}

		/// <summary>
		/// 有効なツールを作成します。
		/// </summary>
		/// <returns>作成したツール</returns>
		internal virtual Infragistics.Win.UltraWinToolbars.ToolBase CreateTool()
		{
			if (Tools != null)
			{
				// A definition with a child Tools array becomes a popup menu; without one it
				// becomes a plain button.
				return new Infragistics.Win.UltraWinToolbars.PopupMenuTool(Id);
			}
			else
			{
				return new Infragistics.Win.UltraWinToolbars.ButtonTool(Id);
			}
		}

		/// <summary>
		/// 共有プロパティのセットアップをします。
		/// これはマネージャ内で一つのみ存在するツールのプロパティです。
		/// </summary>
		/// <param name="tool">セットアップするツール</param>
		/// <param name="manager">ツールバーマネージャ</param>
		internal virtual void SetupSharedProperties(ToolbarsManagerBase manager, Infragistics.Win.UltraWinToolbars.ToolBase tool)
		{
			tool.SharedProps.Caption = GetCaption("Tool", manager);

			string category = null;
			// A null or empty category leaves the tool's category untouched.
			if (Category != null && 0 < Category.Length)
			{
				if (null != manager.ResourceManager)
				{
					// キャプションテキストはリソースから取得
					category = manager.ResourceManager.GetString("Category." + Category + ".Caption");

					if (null != category)
					{
						tool.SharedProps.Category = category;
					}
					else
					{
						System.Diagnostics.Trace.WriteLineIf(ts.TraceWarning, "Caption for category not found in resource:" + Category, CatWarning);
						tool.SharedProps.Category = Category;
					}
				}
				else
				{
					tool.SharedProps.Category = Category;
				}
			}

			// None, the default, is skipped, so a shortcut already on a reused shared tool stays.
			if (Shortcut != System.Windows.Forms.Shortcut.None)
			{
				tool.SharedProps.Shortcut = Shortcut;
			}

			if (null != Image)
			{
				// Images are cached in the manager's small image list under their resource name,
				// so each resource is loaded once and later tools with the same name reuse it.
				if (!manager.ImageListSmall.Images.ContainsKey(Image) && manager.ResourceManager != null)
				{
					object obj = manager.ResourceManager.GetObject(Image);
					// The resource object may be an Image or an Icon. Anything else is not added,
					// and the index lookup below then logs a warning.
					System.Drawing.Image image = obj as System.Drawing.Image;
					if (null != image)
					{
						manager.ImageListSmall.Images.Add(Image, image);
					}
					else
					{
						System.Drawing.Icon icon = obj as System.Drawing.Icon;
						if (null != icon)
						{
							manager.ImageListSmall.Images.Add(Image, icon);
						}
					}
				}

				// The appearance stores the image-list index, not the image itself; an index of -1
				// means neither the cache nor the resources supplied the image.
				int index = manager.ImageListSmall.Images.IndexOfKey(Image);
				if (0 <= index)
				{
					tool.SharedProps.AppearancesSmall.Appearance.Image = index;
				}
				else
				{
					System.Diagnostics.Trace.WriteLineIf(ts.TraceWarning, "Image is specified but cannot resolved:" + Id, CatWarning);
				}
			}

			string tooltip = GetTooltipText("Tool", manager);
			if (null != tooltip)
			{
				tool.SharedProps.ToolTipText = tooltip;
			}

			tool.SharedProps.ShowInCustomizer = this.Customizable;
		}

		/// <summary>
		/// 各ツールバーごとに設定が可能なプロパティのセットアップをします。
		/// </summary>
		/// <param name="tool">セットアップするツール</param>
		internal virtual void SetupInstanceProperties(Infragistics.Win.UltraWinToolbars.ToolBase tool)
		{
			// Consumes the static separator flag. For example, Button A, Separator, Button B in
			// one collection makes B the first tool of a new group and clears the flag.
			if (SeparatorDefinition.m_separator)
			{
				tool.InstanceProps.IsFirstInGroup = true;
				SeparatorDefinition.m_separator = false;
			}

			// Maps the definition's own style enum to the library's: ImageOnly shows images only
			// on toolbars, and TextOnly always shows text. Values outside these cases leave
			// DisplayStyle unchanged.
			switch (m_style)
			{
				case ToolDisplayStyle.Default:
					tool.InstanceProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.Default;
					break;
				case ToolDisplayStyle.ImageAndText:
					tool.InstanceProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
					break;
				case ToolDisplayStyle.ImageOnly:
					tool.InstanceProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageOnlyOnToolbars;
					break;
				case ToolDisplayStyle.TextOnly:
					tool.InstanceProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
					break;
			}
			
			// Bold applies only to this instance's toolbar appearance; false leaves the font as it
			// is.
			if (m_bold)
			{
				tool.InstanceProps.AppearancesSmall.AppearanceOnToolbar.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
			}

			// 幅の設定
			if (Width != 0)
			{
				tool.InstanceProps.Width = Width;
			}
			if (MinWidth != 0)
			{
				tool.InstanceProps.MinWidth = MinWidth;
			}
			if (MaxWidth != 0)
			{
				tool.InstanceProps.MaxWidth = MaxWidth;
			}
		}

		/// <summary>
		/// Explorer バーアイテムを登録します。
		/// </summary>
		/// <param name="toolbarsMgr">ツールバー管理クラス</param>
		/// <param name="group">登録対象の Explorer バーグループ</param>
		internal override void AddTo(ToolbarsManagerBase toolbarsMgr, Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup group)
		{
			// The explorer bar item is keyed by the tool Id, and CheckButtonDefinition relies on
			// this key to find the item again.
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarItem item = group.Items.Add(this.Id);

			// Caption, tooltip and image are copied from the shared tool the manager returns for
			// this Id, so the tool must already be registered with the manager.
			Infragistics.Win.UltraWinToolbars.ToolBase tool = toolbarsMgr.GetRepresentativeTool(this.Id);

			if (null != tool)
			{
				// Ampersands are stripped so mnemonic markers do not show; for example, &Save
				// becomes Save.
				item.Text = tool.SharedProps.Caption.Replace("&", string.Empty);

				item.ToolTipText = tool.SharedProps.ToolTipText;

				// Don't remove this. 
				// Infragistics の仕様上、とりあえずイメージをセットしないと表示されない。
				if (null == tool.SharedProps.AppearancesSmall.Appearance.Image)
				{
					item.Settings.AppearancesSmall.Appearance.Image = toolbarsMgr.ImageListSmall.Images[ToolbarsManagerBase.EmptyImage];
				}
				else
				{
					item.Settings.AppearancesSmall.Appearance.Image = tool.SharedProps.AppearancesSmall.Appearance.Image;
				}
			}
			else
			{
				// The item stays in the group, but without the caption, tooltip or image that
				// would have been copied from the tool.
				System.Diagnostics.Trace.WriteLineIf(ts.TraceWarning, "Tool is not registered. Cannot setup ExplorerBar Item. ID: " + this.Id, CatWarning);
			}
		}
	}

	/// <summary>
	/// ボタン定義に対応します。
	/// </summary>
	public class ButtonDefinition : MenuDefinition
	{
	}

	/// <summary>
	/// ポップアップメニューの定義に対応します。
	/// </summary>
	public class PopupMenuDefinition : MenuDefinition
	{
		internal override Infragistics.Win.UltraWinToolbars.ToolBase CreateTool()
		{
			// Always creates a popup menu, even without child elements, unlike
			// MenuDefinition.CreateTool.
			return new Infragistics.Win.UltraWinToolbars.PopupMenuTool(Id);
		}
	}

	/// <summary>
	/// コンテキストメニューのポップアップメニュー定義に対応します。
	/// </summary>
	public class ContextMenuDefinition : PopupMenuDefinition
	{
	}

	/// <summary>
	/// ラベルの定義に対応します。
	/// </summary>
	public class LabelDefinition : ButtonDefinition
	{
		internal override Infragistics.Win.UltraWinToolbars.ToolBase CreateTool()
		{
			Infragistics.Win.UltraWinToolbars.LabelTool tool = new Infragistics.Win.UltraWinToolbars.LabelTool(Id);
			// Label tools are created with a text-only customized display style.
			tool.CustomizedDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
			
			return tool;
		}

		internal override void SetupInstanceProperties(Infragistics.Win.UltraWinToolbars.ToolBase tool)
		{
			base.SetupInstanceProperties(tool);

			// Without an image, the label is forced to text-only after the base call, overriding
			// whatever style attribute the base applied.
			if (null == this.Image)
			{
				tool.InstanceProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
			}
		}
	}

	/// <summary>
	/// 状態の定義に対応します。
	/// </summary>
	public class CheckButtonDefinition : ButtonDefinition
	{
		internal override Infragistics.Win.UltraWinToolbars.ToolBase CreateTool()
		{
			// A state button keeps a checked state; RadioButtonDefinition uses the same tool type
			// inside an option set.
			return new Infragistics.Win.UltraWinToolbars.StateButtonTool(Id);
		}

		internal override void AddTo(ToolbarsManagerBase manager, Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup group)
		{
			base.AddTo (manager, group);

			// Looks up the item that the base call just added under Id and turns it into a
			// checkbox item.
			group.Items[Id].Settings.Style = Infragistics.Win.UltraWinExplorerBar.ItemStyle.CheckBox;
		}
	}

	/// <summary>
	/// ラジオボタンの定義に対応します。
	/// </summary>
	public class RadioButtonDefinition : ButtonDefinition
	{
		private string m_group;

		/// <summary>
		/// グループ名を取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("group")]
		public string Group
		{
			get { return m_group; }
			set { m_group = value; }
		}

		internal override Infragistics.Win.UltraWinToolbars.ToolBase CreateTool()
		{
			return new Infragistics.Win.UltraWinToolbars.StateButtonTool(Id);
		}

		internal override void AddTo(ToolbarsManagerBase manager)
		{
			// The base call registers the shared state button in each wrap first, so the Id exists
			// there before it is added to the option set.
			base.AddTo(manager);

			foreach (UltraToolbarsManagerWrap toolbarsMgrWrap in manager.ManagerWraps)
			{
				// Creates, on first use, the option set named by the group attribute in each wrap;
				// later buttons with the same group join it.
				if (false == toolbarsMgrWrap.OptionSets.Exists(m_group))
				{
					toolbarsMgrWrap.OptionSets.Add(false, m_group);
				}

				// Membership is checked first, so registering the same definition again does not
				// add the Id twice.
				if (false == toolbarsMgrWrap.OptionSets[m_group].Tools.Exists(Id))
				{
					toolbarsMgrWrap.OptionSets[m_group].Tools.AddTool(Id);
				}
			}
		}
	}

	/// <summary>
	/// コンボボックスのツールの定義に対応します。
	/// </summary>
	public class ComboBoxDefinition : ButtonDefinition
	{
		/// <summary>
		/// Defaults to true, so the combo box stretches with the bar unless spring is false.
		/// </summary>
		private bool m_spring = true;

		/// <summary>
		/// バーの幅に対応して、伸縮する場合にはtrueを返します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("spring")]
		public bool Spring
		{
			get { return m_spring; }
			set { m_spring = value; }
		}

		internal override Infragistics.Win.UltraWinToolbars.ToolBase CreateTool()
		{
			Infragistics.Win.UltraWinToolbars.ComboBoxTool tool = new Infragistics.Win.UltraWinToolbars.ComboBoxTool(Id);
			// Long entries are trimmed with an ellipsis in the edit area.
			tool.EditAppearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			return tool;
		}

		internal override void SetupSharedProperties(ToolbarsManagerBase manager, Infragistics.Win.UltraWinToolbars.ToolBase tool)
		{
			base.SetupSharedProperties (manager, tool);

			// Spring is set here on the shared tool and, in SetupInstanceProperties, on each
			// instance as an explicit True or False.
			tool.SharedProps.Spring = m_spring;
		}

		internal override void SetupInstanceProperties (Infragistics.Win.UltraWinToolbars.ToolBase tool)
		{
			base.SetupInstanceProperties (tool);

			tool.InstanceProps.Spring = m_spring ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;
		}
	}

	/// <summary>
	/// テキストボックスの定義に対応します。
	/// </summary>
	public class TextBoxDefinition : ButtonDefinition
	{
		private bool m_spring = true;

		/// <summary>
		/// バーの幅に対応して、伸縮する場合にはtrueを返します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("spring")]
		public bool Spring
		{
			get { return m_spring; }
			set { m_spring = value; }
		}

		internal override Infragistics.Win.UltraWinToolbars.ToolBase CreateTool()
		{
			return new Infragistics.Win.UltraWinToolbars.TextBoxTool(Id);
		}

		internal override void SetupSharedProperties(ToolbarsManagerBase manager, Infragistics.Win.UltraWinToolbars.ToolBase tool)
		{
			base.SetupSharedProperties (manager, tool);

			// Only the shared Spring is set here; this class does not override instance setup, so
			// instance Spring is left as the base setup leaves it.
			tool.SharedProps.Spring = m_spring;
		}
	}
	/// <summary>
	/// ツールバーマネージャにデフォルトで登録してあるシステムツールに対応します。
	/// </summary>
	public class SystemToolDefinition : ToolDefinitionBase
	{
		private const string CatWarning = "[WARNING] SystemToolDefinition";
		private string m_image;

		/// <summary>
		/// 上書きする画像のリソース名を取得／設定します。
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("image")]
		public string Image
		{
			get { return m_image; }
			set { m_image = value; }
		}

		/// <summary>
		/// Only adjusts tools the manager wraps already hold under this Id, in the order caption,
		/// category caption, tooltip, image; it creates no tools.
		/// </summary>
		internal override void AddTo(ToolbarsManagerBase manager)
		{
			// Caption を上書き
			OverrideCaptions(manager);

			// カテゴリのキャプションを上書き
			OverrideCategoryCaption(manager);

			// ツールチップを上書き
			OverrideTooltipText(manager);

			// 画像を上書き
			OverrideImage(manager);
		}

		/// <summary>
		/// キャプションを上書き
		/// </summary>
		/// <param name="manager"></param>
		private void OverrideCaptions(ToolbarsManagerBase manager)
		{
			string caption = GetCaption("Tool", manager);
			// Skips overriding when GetCaption fell back to the Id, so the system tool keeps its
			// own caption; wraps that lack this Id are skipped.
			if (null != caption && Id != caption)
			{
				foreach (UltraToolbarsManagerWrap toolbarsMgrWrap in manager.ManagerWraps)
				{
					if (!toolbarsMgrWrap.Tools.Exists(Id))
						continue;

					toolbarsMgrWrap.Tools[Id].SharedProps.Caption = caption;
				}
			}
		}

		/// <summary>
		/// カテゴリのキャプションを上書き
		/// </summary>
		/// <param name="manager"></param>
		private void OverrideCategoryCaption(ToolbarsManagerBase manager)
		{
			// Uses the category id the manager returns for this Id. A null id, or a missing
			// resource manager, leaves the category as it is.
			string catId = manager.GetToolCategory(Id);

			if (null == catId || null == manager.ResourceManager)
				return;

			// The key is "Category.<catId>.Caption", as in MenuDefinition.SetupSharedProperties.
			string captionCat = manager.ResourceManager.GetString("Category." + catId + ".Caption");

			if (null != captionCat)
			{
				foreach (UltraToolbarsManagerWrap toolbarsMgrWrap in manager.ManagerWraps)
				{
					if (!toolbarsMgrWrap.Tools.Exists(Id))
						continue;

					toolbarsMgrWrap.Tools[Id].SharedProps.Category = captionCat;
				}
			}
			else
			{
				System.Diagnostics.Trace.WriteLineIf(ts.TraceWarning, "Category caption is not found in resource:" + catId, CatWarning);
			}
		}

		/// <summary>
		/// ツールチップテキストを上書き
		/// </summary>
		/// <param name="manager"></param>
		private void OverrideTooltipText(ToolbarsManagerBase manager)
		{
			string tooltip = GetTooltipText("Tool", manager);
			// As with captions, a result equal to the Id means nothing was found, and the tool's
			// own tooltip is kept.
			if (null != tooltip && Id != tooltip)
			{
				foreach (UltraToolbarsManagerWrap toolbarsMgrWrap in manager.ManagerWraps)
				{
					if (!toolbarsMgrWrap.Tools.Exists(Id))
						continue;

					toolbarsMgrWrap.Tools[Id].SharedProps.ToolTipText = tooltip;
				}
			}
		}

		/// <summary>
		/// 画像を上書き
		/// </summary>
		private void OverrideImage(ToolbarsManagerBase manager)
		{
			// 画像のセット
			if (null != m_image)
			{
				// Resource から画像を取得する
				if (!manager.ImageListSmall.Images.ContainsKey(m_image) &&
					manager.ResourceManager != null)
				{
					// Same caching as MenuDefinition.SetupSharedProperties: an image or icon
					// resource is added to the small image list under its name.
					object obj = manager.ResourceManager.GetObject(m_image);

					System.Drawing.Image image = obj as System.Drawing.Image;
					if (null != image)
					{
						manager.ImageListSmall.Images.Add(m_image, image);
					}
					else
					{
						System.Drawing.Icon icon = obj as System.Drawing.Icon;
						if (null != icon)
						{
							manager.ImageListSmall.Images.Add(m_image, icon);
						}
					}
				}

				// An image that cannot be resolved leaves the tools unchanged, and no warning is
				// written here.
				int index = manager.ImageListSmall.Images.IndexOfKey(m_image);
				if (0 <= index)
				{
					foreach (UltraToolbarsManagerWrap toolbarsMgrWrap in manager.ManagerWraps)
					{
						if (!toolbarsMgrWrap.Tools.Exists(Id))
							continue;

						toolbarsMgrWrap.Tools[Id].SharedProps.AppearancesSmall.Appearance.Image = index;
					}
				}
			}
		}

		/// <summary>
		/// ツールを登録する。
		/// </summary>
		/// <param name="tools">登録するツールのコレクション</param>
		internal override void AddTo(Infragistics.Win.UltraWinToolbars.ToolsCollection tools)
		{
			// An instance is placed only when the owning manager wrap already contains the system
			// tool; otherwise a warning is written.
			UltraToolbarsManagerWrap targetMgrWrap = tools.ToolbarsManager as UltraToolbarsManagerWrap;
			if (targetMgrWrap.Tools.Exists(Id))
			{
				// Adds an instance of the existing tool by its key. Unlike menu-based instances,
				// this does not consume the separator flag, so a separator before a system tool
				// marks the next menu-based tool instead.
				Infragistics.Win.UltraWinToolbars.ToolBase tool = tools.AddTool(Id);

				// Width の設定
				if (Width != 0)
				{
					tool.InstanceProps.Width = Width;
				}
				if (MinWidth != 0)
				{
					tool.InstanceProps.MinWidth = MinWidth;
				}
				if (MaxWidth != 0)
				{
					tool.InstanceProps.MaxWidth = MaxWidth;
				}
			}
			else
			{
				System.Diagnostics.Trace.WriteLineIf(ts.TraceWarning, "System tool is not added:" + Id, CatWarning);
			}
		}

		internal override void AddTo(ToolbarsManagerBase manager, Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup group)
		{
			// System tools have no explorer bar form, so this overload throws.
			throw new NotSupportedException();
		}
	}
}
