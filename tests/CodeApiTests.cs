/*
 * Tests the manager's code API against the control suite on each pane. Each test builds a Fixture,
 * calls registration, toolbar, image, shortcut, customization or init methods on its Manager, and
 * then reads back the suite that Fixture.Suite finds on a pane. That checks what the manager wrote
 * into every pane, including panes added after a setting was made.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace QuantToolbar.Tests
{
	public class CodeApiTests
	{
		/// <summary>
		/// One call of each registration kind, plus AddTool with a definition object, must give the
		/// matching suite tool type on Panes[0]. That is the Side pane, not Main, so registration
		/// reaches every pane.
		/// </summary>
		[Fact]
		public void Register_AddsToolsOfEachKindToEveryPane()
		{
			using (Fixture f = new Fixture("Side"))
			{
				f.Manager.RegisterPopupMenu("Tools", "Edit", "&Tools", "More tools");
				f.Manager.RegisterButton("Cut", "Edit", "Cu&t", "Cut it");
				f.Manager.RegisterCheckButton("Wrap", "Edit", "Wrap", "Wrap lines");
				f.Manager.RegisterComboBox("Font", "Edit", "Font", "Font name");
				f.Manager.RegisterLabel("Info", "Edit", "Info", "Information");
				f.Manager.AddTool(new TextBoxDefinition { Id = "Filter", Category = "Edit" });

				UltraToolbarsManager side = Fixture.Suite(f.Panes[0]);
				Assert.IsType<PopupMenuTool>(side.Tools["Tools"]);
				Assert.IsType<ButtonTool>(side.Tools["Cut"]);
				Assert.IsType<StateButtonTool>(side.Tools["Wrap"]);
				Assert.IsType<ComboBoxTool>(side.Tools["Font"]);
				Assert.IsType<LabelTool>(side.Tools["Info"]);
				Assert.IsType<TextBoxTool>(side.Tools["Filter"]);
				// Caption, tool tip and category pass through to SharedProps in argument order,
				// and the & mnemonic marker is kept.
				Assert.Equal(new[] { "Cu&t", "Cut it", "Edit" }, new[] { side.Tools["Cut"].SharedProps.Caption, side.Tools["Cut"].SharedProps.ToolTipText, side.Tools["Cut"].SharedProps.Category });
				// The manager hands out its own state interface for a popup menu, not the suite
				// tool.
				Assert.IsAssignableFrom<IPopupMenuToolState>(f.Manager.GetTool("Tools"));
			}
		}

		[Fact]
		public void Toolbars_AreAddedFoundAndGivenTools()
		{
			using (Fixture f = new Fixture("Side"))
			{
				// The arguments are pane, id, caption, docked row and docked column, as the Text,
				// DockedRow and DockedColumn checks below confirm.
				f.Manager.AddToolbar("Side", "Extra", "Extra tools", 3, 1);
				f.Manager.GetToolbar("Side", "Extra").AddTool("Save");

				// Pane ids come back in the order the panes were added.
				Assert.Equal(new[] { "Main", "Side" }, f.Manager.GetPaneIds());
				Assert.Equal(new[] { "Extra" }, f.Manager.GetToolbarIds("Side"));
				Assert.True(f.Manager.ContainsToolbar("Side", "Extra"));
				// Lookup is per pane. The same id in another pane, or in a pane id that does not
				// exist, gives false rather than throwing.
				Assert.False(f.Manager.ContainsToolbar("Main", "Extra"));
				Assert.False(f.Manager.ContainsToolbar("Nowhere", "Extra"));
				UltraToolbar extra = Fixture.Suite(f.Panes[0]).Toolbars["Extra"];
				Assert.Equal(new object[] { "Extra tools", 3, 1, "Save" }, new object[] { extra.Text, extra.DockedRow, extra.DockedColumn, extra.Tools[0].Key });
			}
		}

		[Fact]
		public void RemoveTool_TakesItOffEveryPaneAndToolbar()
		{
			using (Fixture f = new Fixture("Side"))
			{
				f.Manager.RemoveTool("New");
				// Removing an id that was never registered must pass without error.
				f.Manager.RemoveTool("Missing");

				Assert.False(f.Manager.ContainsTool("New"));
				Assert.Null(f.Manager.GetTool("New"));
				Assert.False(Fixture.Suite(f.Panes[0]).Tools.Exists("New"));
				// Removal also reaches popup menus that held the tool, so FileMenu keeps only
				// Open.
				Assert.Equal(new[] { "Open" }, ((PopupMenuTool)f.OnBar("MainMenu", "FileMenu")).Tools.Select(t => t.Key));
			}
		}

		[Fact]
		public void SetToolImageAndFindToolByShortcut()
		{
			using (Fixture f = new Fixture())
			{
				Bitmap lime = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(lime))
					g.Clear(Color.Lime);
				f.Manager.SetToolImage("Grid", new Bitmap(16, 16));
				f.Manager.SetToolImage("Save", new Bitmap(16, 16));
				// Grid is set twice. The pixel check at (8, 8) proves the second image replaced
				// the first under the same key.
				f.Manager.SetToolImage("Grid", lime);
				ImageList images = Fixture.Suite(f.Form).ImageListSmall;
				// Appearance.Image holds the image-list index, so it is compared with IndexOfKey
				// of the tool id.
				Assert.Equal(images.Images.IndexOfKey("Grid"), f.OnBar("Standard", "Grid").SharedProps.AppearancesSmall.Appearance.Image);
				Assert.Equal(images.Images.IndexOfKey("Save"), f.OnBar("Standard", "Save").SharedProps.AppearancesSmall.Appearance.Image);
				Assert.Equal(Color.Lime.ToArgb(), ((Bitmap)images.Images["Grid"]).GetPixel(8, 8).ToArgb());

				Assert.Equal("New", f.Manager.FindToolByShortcut(Shortcut.CtrlN));
				// A shortcut that no tool uses yields null.
				Assert.Null(f.Manager.FindToolByShortcut(Shortcut.F12));
			}
		}

		[Fact]
		public void CustomizableAndStyle_ApplyToEveryPaneAndToPanesAddedLater()
		{
			using (Fixture f = new Fixture())
			using (Form later = new Form())
			{
				f.Manager.Customizable = true;
				f.Manager.ToolbarStyle = ToolbarStyle.Default;
				// The pane is added after both settings, so they must be kept and applied to new
				// panes as well.
				f.Manager.AddPane("Later", later);

				foreach (Control c in new Control[] { f.Form, later })
				{
					UltraToolbarsManager suite = Fixture.Suite(c);
					Assert.NotEqual((RuntimeCustomizationOptions)0, suite.RuntimeCustomizationOptions);
					Assert.True(suite.ShowQuickCustomizeButton);
					Assert.Equal(ToolbarStyle.Default, suite.Style);
				}
				// Turning customization off must clear the options on every pane, including the
				// late one.
				f.Manager.Customizable = false;
				Assert.Equal((RuntimeCustomizationOptions)0, Fixture.Suite(later).RuntimeCustomizationOptions);
				Assert.False(Fixture.Suite(f.Form).ShowQuickCustomizeButton);
			}
		}

		[Fact]
		public void BeginInit_HoldsThePanesLayoutUntilEndInit()
		{
			using (Fixture f = new Fixture())
			{
				Control dockArea = f.Form.Controls.OfType<ToolbarsDockArea>().Single();
				int height = dockArea.Height;
				// Between BeginInit and EndInit the dock area must not grow even though a toolbar
				// was added on row 5. EndInit then performs the held layout, and the height rises.
				f.Manager.BeginInit();
				f.Manager.AddToolbar("Main", "Extra", "Extra", 5, 0);
				Assert.Equal(height, dockArea.Height);
				f.Manager.EndInit();
				Assert.True(dockArea.Height > height);
			}
		}
	}
}
