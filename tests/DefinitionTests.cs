/*
 * Checks how SetupToolbars turns tool definitions, embedded resources and tools registered in code
 * into menu bars, toolbars, popup menus and option sets in each pane's suite. One test
 * deserializes a small XML document with XmlSerializer into a fresh TestManager. The others use
 * the Fixture and read Fixture.Assembly through ToolDefinitionAssemblyAttribute. Assertions
 * compare the manager's state interfaces with the suite tools it creates: text that falls back to
 * the id, images, widths, spring, grouping and radio behaviour.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Infragistics.Win.UltraWinToolbars;
using Xunit;
using ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle;

namespace QuantToolbar.Tests
{
	public class DefinitionTests
	{
		[Fact]
		public void SetupToolbars_BuildsMenuBarAndToolbarFromXml()
		{
			// Single-quoted attributes let the document sit in a C# string literal. Both the
			// MenuBar and the Toolbar name the Main pane.
			const string xml = "<Tools><MenuBar id='Menu' pane='Main'><Menu id='File'><Button id='New'/><Separator/><Button id='Quit'/></Menu></MenuBar>"
				+ "<Toolbar id='Bar' pane='Main'><CheckButton id='Grid'/><ComboBox id='Zoom'/></Toolbar></Tools>";
			ToolDefinitions definitions = (ToolDefinitions)new XmlSerializer(typeof(ToolDefinitions)).Deserialize(new StringReader(xml));
			using (Form form = new Form())
			using (TestManager manager = new TestManager())
			{
				form.Show();
				manager.AddPane("Main", form);
				manager.SetupToolbars(definitions, typeof(DefinitionTests).Assembly, null);

				// Toolbar ids keep document order, so the MenuBar comes before the Toolbar.
				Assert.Equal(new[] { "Menu", "Bar" }, manager.GetToolbarIds("Main"));
				Assert.True(manager.GetToolbar("Main", "Menu").IsMenuBar);
				// With no resource text, the toolbar caption is its id.
				Assert.Equal("Bar", manager.GetToolbar("Main", "Bar").Caption);
				Assert.True(manager.ContainsTool("Quit"));
				Assert.IsAssignableFrom<ICheckToolState>(manager.GetTool("Grid"));
				Assert.IsAssignableFrom<IComboBoxToolState>(manager.GetTool("Zoom"));
				// The Separator is not counted, so File holds two tools. The separator instead
				// marks the tool after it as first in its group, as checked below.
				Assert.Equal(2, ((IPopupMenuToolState)manager.GetTool("File")).Count);

				UltraToolbarsManager suite = Fixture.Suite(form);
				PopupMenuTool menu = (PopupMenuTool)suite.Toolbars["Menu"].Tools["File"];
				Assert.Equal(new[] { "New", "Quit" }, menu.Tools.Select(t => t.Key));
				Assert.False(menu.Tools[0].InstanceProps.IsFirstInGroup);
				Assert.True(menu.Tools[1].InstanceProps.IsFirstInGroup);
				Assert.Equal("Quit", suite.Tools["Quit"].SharedProps.Caption);
				Assert.Equal("File", menu.SharedProps.Caption);
			}
		}
			[Fact]
		public void DefinitionAssembly_LoadsEmbeddedDefinitionsAndResources()
		{
			ToolDefinitionAssemblyAttribute attribute = ToolDefinitionAssemblyAttribute.GetAttribute(Fixture.Assembly);

			// LoadDefinitions returns all four toolbar definitions, Lost included, while the Main
			// pane later shows only three of them.
			Assert.Equal(new[] { "MainMenu", "Standard", "Hidden", "Lost" }, attribute.LoadDefinitions(Fixture.Assembly).Toolbars.Select(t => t.Id));
			Assert.Equal(new[] { "Nav", "FileMenu" }, attribute.LoadMethodDefinitions(Fixture.Assembly).Groups.Select(g => g.Id));
			Assert.Equal("&Open...", attribute.GetToolResource(Fixture.Assembly).GetString("Tool.Open.Caption"));
			// An assembly without the attribute, here the core library, gives null.
			Assert.Null(ToolDefinitionAssemblyAttribute.GetAttribute(typeof(object).Assembly));
		}

		[Fact]
		public void SetupToolbars_BuildsToolbarsInTheirPanesAndContextMenus()
		{
			using (Fixture f = new Fixture())
			{
				UltraToolbarsManager suite = Fixture.Suite(f.Form);
				Assert.Equal(new[] { "MainMenu", "Standard", "Hidden" }, f.Manager.GetToolbarIds("Main"));
				// An unknown pane id yields an empty list, not null or an exception.
				Assert.Empty(f.Manager.GetToolbarIds("Nowhere"));
				Assert.False(f.Manager.ContainsTool("Orphan"));

				UltraToolbar menuBar = suite.Toolbars["MainMenu"], standard = suite.Toolbars["Standard"];
				Assert.True(menuBar.IsMainMenuBar);
				// Docked positions come from the definitions: the menu bar is on row 0, and
				// Standard is at row 1, column 2.
				Assert.Equal(0, menuBar.DockedRow);
				Assert.False(standard.IsMainMenuBar);
				Assert.Equal(new[] { 1, 2 }, new[] { standard.DockedRow, standard.DockedColumn });
				Assert.Equal("Standard", standard.Text);
				Assert.False(suite.Toolbars["Hidden"].Visible);
				// Context is read from the suite's root tools, and its items keep definition
				// order.
				Assert.Equal(new[] { "Delete", "Back" }, ((PopupMenuTool)suite.Tools["Context"]).Tools.Select(t => t.Key));
			}
		}

		[Fact]
		public void SetupToolbars_CreatesEveryToolKind()
		{
			using (Fixture f = new Fixture())
			{
				Assert.IsType<ButtonTool>(f.OnBar("Standard", "Save"));
				Assert.IsType<StateButtonTool>(f.OnBar("Standard", "Grid"));
				// Small is a state button like Grid, but unlike Grid it starts a group.
				Assert.IsType<StateButtonTool>(f.OnBar("Standard", "Small"));
				Assert.IsType<ComboBoxTool>(f.OnBar("Standard", "Zoom"));
				Assert.IsType<TextBoxTool>(f.OnBar("Standard", "Find"));
				Assert.IsType<LabelTool>(f.OnBar("Standard", "Status"));
				Assert.IsType<PopupMenuTool>(f.OnBar("Standard", "More"));
				Assert.IsType<PopupMenuTool>(f.OnBar("MainMenu", "FileMenu"));
				Assert.Equal(ToolDisplayStyle.TextOnlyAlways, f.OnBar("Standard", "Status").InstanceProps.DisplayStyle);
				Assert.False(f.OnBar("Standard", "Grid").InstanceProps.IsFirstInGroup);
				Assert.True(f.OnBar("Standard", "Small").InstanceProps.IsFirstInGroup);
				// Small and Large share option set Size, which the next test uses to make them
				// exclusive.
				Assert.Equal(new[] { "Small", "Large" }, Fixture.Suite(f.Form).OptionSets["Size"].Tools.Select(t => t.Key));
			}
		}

		[Fact]
		public void RadioButtons_CheckingOneUnchecksTheOther()
		{
			using (Fixture f = new Fixture())
			{
				StateButtonTool small = (StateButtonTool)f.OnBar("Standard", "Small"), large = (StateButtonTool)f.OnBar("Standard", "Large");
				// Clicking Large after Small unchecks Small.
				small.PerformClick();
				large.PerformClick();
				Assert.False(small.Checked);
				Assert.True(large.Checked);

				// Clicking the already checked Large leaves it checked rather than toggling it
				// off.
				large.PerformClick();
				Assert.True(large.Checked);
			}
		}

		[Fact]
		public void SetupToolbars_TakesTextImagesAndPropertiesFromDefinitionsAndResources()
		{
			using (Fixture f = new Fixture())
			{
				// Root reads the suite's root tool, whose SharedProps carry the resource text, for
				// example &File for FileMenu.
				Assert.Equal("&File", f.Root("FileMenu").SharedProps.Caption);
				Assert.Equal("New document", f.Root("New").SharedProps.ToolTipText);
				Assert.Equal("File commands", f.Root("New").SharedProps.Category);
				Assert.Equal("View", f.Root("Grid").SharedProps.Category);
				// Grid has no resource text, so both caption and tool tip fall back to its id.
				Assert.Equal(new[] { "Grid", "Grid" }, new[] { f.Root("Grid").SharedProps.Caption, f.Root("Grid").SharedProps.ToolTipText });
				Assert.Equal(Shortcut.CtrlN, f.Root("New").SharedProps.Shortcut);

				ToolBase save = f.OnBar("Standard", "Save");
				// The image key is SaveImage, not the tool id, so the image name comes from the
				// definition.
				Assert.Equal(Fixture.Suite(f.Form).ImageListSmall.Images.IndexOfKey("SaveImage"), save.SharedProps.AppearancesSmall.Appearance.Image);
				Assert.Equal(ToolDisplayStyle.ImageOnlyOnToolbars, save.InstanceProps.DisplayStyle);
				Assert.Equal(Infragistics.Win.DefaultableBoolean.True, save.InstanceProps.AppearancesSmall.AppearanceOnToolbar.FontData.Bold);
				// Width 30, MinWidth 20 and MaxWidth 40 are set on the toolbar instance.
				Assert.Equal(new[] { 30, 20, 40 }, new[] { save.InstanceProps.Width, save.InstanceProps.MinWidth, save.InstanceProps.MaxWidth });
				// Spring is set per level. Zoom's shared Spring is false and its toolbar instance
				// is explicitly False, while Find springs in SharedProps.
				Assert.False(f.Root("Zoom").SharedProps.Spring);
				Assert.Equal(Infragistics.Win.DefaultableBoolean.False, f.OnBar("Standard", "Zoom").InstanceProps.Spring);
				Assert.True(f.Root("Find").SharedProps.Spring);
			}
		}

		[Fact]
		public void SystemTool_OverridesTextCategoryAndImageOfAnExistingTool()
		{
			// Print is registered in code with plain text and category File before setup. Setup
			// then replaces caption, tool tip, category and image with those from the definitions.
			using (Fixture f = new Fixture(m => m.RegisterButton("Print", "File", "Print", "Print")))
			{
				ToolBase print = f.OnBar("Standard", "Print");
				Assert.Equal("&Print", print.SharedProps.Caption);
				Assert.Equal("Print the document", print.SharedProps.ToolTipText);
				Assert.Equal("File commands", print.SharedProps.Category);
				Assert.Equal(Fixture.Suite(f.Form).ImageListSmall.Images.IndexOfKey("PrintImage"), print.SharedProps.AppearancesSmall.Appearance.Image);
			}
		}
	}
}
