/*
 * Checks how the toolbars manager fills an explorer bar from the embedded navigator definitions,
 * sends item clicks to tool handlers, pushes tool states onto items, and lets custom-tool XML edit
 * bar groups and menus. Each test builds a Fixture, which is a shown form whose toolbars are
 * already set up, and usually calls Setup to add the bar. Log.Calls is one static list shared by
 * every handler, so every assertion compares the exact order of handler calls made since the last
 * clear.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace QuantToolbar.Tests
{
	public class ExplorerBarTests
	{
		/// <summary>The navigation pane of the embedded definitions, inside the pane's container.</summary>
		static UltraExplorerBar Setup(Fixture f)
		{
			// Giving the bar a size lets its items get on-screen rectangles, which the bounds and
			// cursor tests read through UIElement.Rect.
			UltraExplorerBar bar = new UltraExplorerBar { Bounds = new Rectangle(0, 80, 200, 150) };
			f.Form.Controls.Add(bar);
			f.Manager.SetupExplorerBar(bar, Fixture.Attribute.LoadMethodDefinitions(Fixture.Assembly), new Resources());
			// Clearing here means the expected call lists only cover what each test does after the
			// bar is wired up.
			Log.Calls.Clear();
			return bar;
		}

		static IEnumerable<string> Keys(UltraExplorerBarGroup group)
		{
			// Keys come back in display order, and a separator item shows up with an empty key.
			return group.Items.Select(i => i.Key);
		}

		static Stream Xml(string elements)
		{
			// Wraps the insert and remove elements in the CustomTools root that
			// CustomTools.Evaluate parses.
			return new MemoryStream(Encoding.UTF8.GetBytes("<CustomTools>" + elements + "</CustomTools>"));
		}

		[Fact]
		public void SetupExplorerBar_BuildsGroupsAndItemsFromTheToolbarTools()
		{
			using (Fixture f = new Fixture())
			{
				UltraExplorerBar bar = Setup(f);
				UltraExplorerBarGroup nav = bar.Groups["Nav"], file = bar.Groups["FileMenu"];
				Assert.Equal(new object[] { "Navigate", true, "File", false }, new object[] { nav.Text, nav.Expanded, file.Text, file.Expanded });
				// Only names ending in "Image" get a bitmap from Resources, so Nav gets a header
				// image index while FileMenu's header image stays null.
				Assert.Equal(bar.ImageListLarge.Images.IndexOfKey("NavImage"), nav.Settings.AppearancesLarge.HeaderAppearance.Image);
				Assert.Equal(0, nav.Settings.AppearancesLarge.Appearance.Image);
				Assert.Null(file.Settings.AppearancesLarge.HeaderAppearance.Image);

				Assert.Equal(new[] { "Open", "", "Grid", "Browse" }, Keys(nav));
				UltraExplorerBarItem open = nav.Items["Open"];
				Assert.Equal(new[] { "Open...", "Open a document" }, new[] { open.Text, open.ToolTipText });
				Assert.IsAssignableFrom<Image>(open.Settings.AppearancesSmall.Appearance.Image);
				Assert.Equal(ItemStyle.Separator, nav.Items[1].Settings.Style);
				Assert.Equal(ItemStyle.CheckBox, nav.Items["Grid"].Settings.Style);
				Assert.Equal("Browse", nav.Items["Browse"].Text);
				Assert.True(f.Manager.ContainsTool("Browse"));
				// An item with no image of its own shows the small image of the toolbar tool with
				// the same key.
				Assert.Equal(f.Root("Save").SharedProps.AppearancesSmall.Appearance.Image, file.Items["Save"].Settings.AppearancesSmall.Appearance.Image);
			}
		}

		[Fact]
		public void Clicks_RunTheToolbarToolOfTheSameKey()
		{
			using (Fixture f = new Fixture())
			{
				UltraExplorerBar bar = Setup(f);
				f.Manager.RegisterCategoryHandler("View", new Log("View"));
				// Clicking a group runs the tool of the group's key: FileMenu reaches the File
				// category handler, while Nav and the separator item add nothing to the log.
				bar.Groups["FileMenu"].PerformClick();
				bar.Groups["Nav"].PerformClick();
				bar.Groups["Nav"].Items["Open"].PerformClick();
				bar.Groups["Nav"].Items[1].PerformClick();
				bar.Groups["Nav"].Items["Grid"].PerformClick();

				Assert.True(bar.Groups["Nav"].Items["Grid"].Checked);
				// Each click runs SetState before Execute, passes the manager's UI state "ui" and
				// reports Executing as true, and a handler is created on its first click.
				Assert.Equal(new[] { "View.new", "File.new", "File.SetState FileMenu", "File.Execute FileMenu ui executing",
					"Open.new", "Open.SetState Open", "Open.Execute Open ui executing", "View.SetState Grid", "View.Execute Grid ui executing" }, Log.Calls);
			}
		}

		[Fact]
		public void UpdateToolbarsStates_SetsItemStatesUntilTheBarIsDisposed()
		{
			using (Fixture f = new Fixture())
			{
				UltraExplorerBar bar = Setup(f);
				UltraExplorerBarItem grid = bar.Groups["Nav"].Items["Grid"];
				List<Rectangle> bounds = new List<Rectangle>();
				List<bool> enabled = new List<bool>();
				// The handler records the state it receives on each call, then disables, checks
				// and retitles the tool, so the asserts below can see which call reached the bar
				// item.
				f.Manager.RegisterToolHandler("Grid", new Log("Grid") { OnSetState = s => { enabled.Add(s.Enabled); s.Enabled = false; ((ICheckToolState)s).Checked = true; s.Tooltip = "Show grid"; bounds.Add(s.Bounds); } });
				f.Manager.RegisterToolHandler("Browse", new Log("Browse"));
				// A Label-style item is skipped, so Browse's handler is created but never asked
				// for its state.
				bar.Groups["Nav"].Items["Browse"].Settings.Style = ItemStyle.Label;
				f.Manager.UpdateToolbarsStates();

				// Grid is set twice, once for the toolbar tool and once for the bar item, and both
				// calls start from an enabled state.
				Assert.Equal(new[] { "Grid.new", "Browse.new", "Grid.SetState Grid", "Grid.SetState Grid" }, Log.Calls.Where(c => c.StartsWith("Grid") || c.StartsWith("Browse")));
				Assert.Contains("Open.SetState Open", Log.Calls);
				Assert.Equal(new[] { true, true }, enabled);
				Assert.Equal(Infragistics.Win.DefaultableBoolean.False, grid.Settings.Enabled);
				Assert.True(grid.Checked);
				Assert.Equal("Show grid", grid.ToolTipText);
				// The second call's Bounds is the item's rectangle in screen coordinates.
				Assert.Equal(bar.RectangleToScreen(grid.UIElement.Rect), bounds[1]);

				// Once the bar is disposed, updates reach only the toolbar tool, and Open, which
				// was updated through the bar, is no longer set.
				bar.Dispose();
				Log.Calls.Clear();
				f.Manager.UpdateToolbarsStates();
				Assert.Equal(new[] { "Grid.SetState Grid" }, Log.Calls.Where(c => c.StartsWith("Grid")));
				Assert.DoesNotContain("Open.SetState Open", Log.Calls);
			}
		}

		[Fact]
		public void CustomTools_ChangeTheMenusForTheirInstrumentInDocumentOrder()
		{
			using (Fixture f = new Fixture())
			{
				// Elements apply one by one in document order: Grid's after target is missing, so
				// Grid lands at the front, and Large is inserted and then removed, leaving no
				// trace.
				string xml = "<insert id='Save' parent='FileMenu' after='New'/><insert id='Grid' parent='FileMenu' after='Missing'/>"
					+ "<insert id='Small' parent='FileMenu' instrument='GC'/><remove id='Open' parent='FileMenu'/>"
					+ "<remove id='Secret' instrument='GC'/><remove id='Delete'/><insert id='Large' parent='FileMenu' after='Save'/><remove id='Large' parent='FileMenu'/>";
				PopupMenuTool menu = (PopupMenuTool)f.OnBar("MainMenu", "FileMenu");
				// With no instrument, the elements marked GC are skipped, and the remove element
				// with no parent takes Delete out of the manager altogether.
				CustomTools.Evaluate(Xml(xml), f.Manager, null);
				Assert.Equal(new[] { "Grid", "New", "Save" }, menu.Tools.Select(t => t.Key));
				Assert.False(f.Manager.ContainsTool("Delete"));
				Assert.True(f.Manager.ContainsTool("Secret"));

				// Rerunning with "GC" puts Small first without an after target and removes Secret,
				// while Save and Grid, which are already in the menu, are not added again.
				CustomTools.Evaluate(Xml(xml), f.Manager, "GC");
				Assert.Equal(new[] { "Small", "Grid", "New", "Save" }, menu.Tools.Select(t => t.Key));
				Assert.False(f.Manager.ContainsTool("Secret"));
			}
		}

		[Fact]
		public void CustomTools_ChangeTheExplorerBarGroups()
		{
			using (Fixture f = new Fixture())
			{
				UltraExplorerBar bar = Setup(f);
				string xml = "<insert id='Save' parent='Nav' after='Open'/><insert id='Small' parent='Nav'/>"
					+ "<remove id='Grid' parent='Nav'/><remove id='Browse'/><remove id='Save' instrument='GC'/>";
				// Passing the bar makes the same XML edit its groups: Save goes after Open and
				// Small goes to the front.
				CustomTools.Evaluate(Xml(xml), f.Manager, null, bar);

				// The separator stays; Grid and Browse leave Nav, and the GC-only removal of Save
				// is skipped.
				Assert.Equal(new[] { "Small", "Open", "Save", "" }, Keys(bar.Groups["Nav"]));
				Assert.Equal(new[] { "Save" }, Keys(bar.Groups["FileMenu"]));
				UltraExplorerBarItem small = bar.Groups["Nav"].Items["Small"], save = bar.Groups["Nav"].Items["Save"];
				Assert.Equal(ItemStyle.StateButton, small.Settings.Style);
				Assert.Equal(new[] { "Save", "Save" }, new[] { save.Text, save.ToolTipText });
				Assert.Equal(f.Root("Save").SharedProps.AppearancesSmall.Appearance.Image, save.Settings.AppearancesSmall.Appearance.Image);
				// Removing Browse here takes it off the bar but leaves the tool in the manager.
				Assert.True(f.Manager.ContainsTool("Browse"));
			}
		}

		[Fact]
		public void ActiveToolId_IsTheEditedToolElseTheItemUnderTheCursor()
		{
			using (Fixture f = new Fixture())
			{
				UltraExplorerBar bar = Setup(f);
				Rectangle open = bar.RectangleToScreen(bar.Groups["Nav"].Items["Open"].UIElement.Rect);
				// Moves the real mouse cursor over the Open item, so the active tool comes from
				// the item under it.
				Cursor.Position = new Point(open.X + 5, open.Y + 5);
				Assert.Equal("Open", f.Manager.ActiveToolId);

				TextBoxTool find = (TextBoxTool)f.OnBar("Standard", "Find");
				// A text box in edit mode wins over the item under the cursor.
				find.EnterEditMode();
				Assert.Equal("Find", f.Manager.ActiveToolId);
				find.ExitEditMode();

				Rectangle toolbar = f.OnBar("Standard", "Save").Bounds;
				Cursor.Position = new Point(toolbar.X + 5, toolbar.Y + 5);
				// A toolbar tool under the cursor does not count, so ActiveToolId returns null
				// here.
				Assert.Null(f.Manager.ActiveToolId);
			}
		}
	}
}
