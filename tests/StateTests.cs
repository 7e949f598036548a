/*
 * Checks the state objects that GetTool and GetToolbar return: check, combo box, popup menu, text
 * box, plain tool and toolbar. Each test changes a state from code and then reads the real toolbar
 * tools to confirm the change arrived. The Log entries confirm that these changes from code
 * trigger no handler calls.
 */
using System.Drawing;
using System.Linq;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace QuantToolbar.Tests
{
	public class StateTests
	{
		[Fact]
		public void CheckState_SetFromCodeRaisesNoClick()
		{
			using (Fixture f = new Fixture())
			{
				f.Manager.RegisterToolHandler("Grid", new Log("Grid"));
				ICheckToolState grid = (ICheckToolState)f.Manager.GetTool("Grid");
				// Setting Checked from code checks the toolbar tool but calls neither SetState nor
				// Execute.
				grid.Checked = true;

				Assert.True(((StateButtonTool)f.OnBar("Standard", "Grid")).Checked);
				Assert.True(grid.Checked);
				Assert.Equal(new[] { "Grid.new" }, Log.Calls);
			}
		}

		[Fact]
		public void ComboState_KeepsItemsAndSelectionAlikeInEveryPane()
		{
			// The extra "Side" pane gets its own Zoom tool, which must track every change made
			// through the state.
			using (Fixture f = new Fixture("Side"))
			{
				f.Manager.RegisterToolHandler("Zoom", new Log("Zoom"));
				IComboBoxToolState zoom = (IComboBoxToolState)f.Manager.GetTool("Zoom");
				ComboBoxTool side = (ComboBoxTool)Fixture.Suite(f.Panes[0]).Tools["Zoom"];
				zoom.AddItem(100, "100%");
				zoom.AddItem(200, "200%");
				zoom.AddItem(300, "300%");
				// Selecting by value finds index 1, because 200 is the second item added.
				zoom.SelectedItem = 200;

				Assert.Equal(3, side.ValueList.ValueListItems.Count);
				Assert.Equal(1, side.SelectedIndex);
				Assert.Equal(200, zoom.SelectedItem);
				// IndexOf returns -1 for a value that was never added, such as 7.
				Assert.Equal(new object[] { 3, 300, "200%", 2, -1 }, new object[] { zoom.ItemCount, zoom.GetItemValue(2), zoom.GetItemDisplayText(1), zoom.IndexOf(300), zoom.IndexOf(7) });

				zoom.SelectedIndex = 0;
				zoom.Remove(300);
				// Removing 300 leaves index 0 selected and two items.
				Assert.Equal(new[] { 0, 2 }, new[] { side.SelectedIndex, side.ValueList.ValueListItems.Count });
				zoom.RemoveAt(1);
				// RemoveAt(1) drops 200, so only 100 is left in both panes.
				Assert.Equal(new object[] { 1, 1, 100 }, new object[] { zoom.ItemCount, side.ValueList.ValueListItems.Count, side.ValueList.ValueListItems[0].DataValue });
				zoom.ClearItems();
				Assert.Equal(new[] { 0, 0 }, new[] { zoom.ItemCount, side.ValueList.ValueListItems.Count });
				// With no items left, SelectedItem is null.
				Assert.Null(zoom.SelectedItem);

				((ComboBoxTool)f.OnBar("Standard", "Zoom")).DropDown();
				// IsDroppedDown reflects a dropdown opened on the Main pane's tool.
				Assert.True(zoom.IsDroppedDown);
				zoom.CloseDropdown();
				Assert.False(zoom.IsDroppedDown);
				Assert.Equal(new[] { "Zoom.new" }, Log.Calls);
			}
		}

		[Fact]
		public void PopupMenuState_EditsTheMenu()
		{
			using (Fixture f = new Fixture())
			{
				IPopupMenuToolState more = (IPopupMenuToolState)f.Manager.GetTool("More");
				PopupMenuTool menu = (PopupMenuTool)f.OnBar("Standard", "More");
				more.ShowPopupMenu();
				// More starts with no items, and ShowPopupMenu does not open an empty menu.
				Assert.False(menu.IsDroppedDown);

				more.Add("Save");
				more.Add("Grid");
				more.Insert("New", 1);
				// InsertSeparator adds no item: it marks the tool at that index, Grid, as the
				// start of a group, so Count stays 3.
				more.InsertSeparator(2);
				Assert.Equal(new[] { "Save", "New", "Grid" }, menu.Tools.Select(t => t.Key));
				Assert.True(menu.Tools[2].InstanceProps.IsFirstInGroup);
				Assert.Equal(new object[] { 3, 1, "Grid", "New" }, new object[] { more.Count, more.IndexOf("New"), more[2].Id, more["New"].Id });
				// Items come back as the state type of their tool, so Grid is an ICheckToolState.
				Assert.IsAssignableFrom<ICheckToolState>(more["Grid"]);

				more.Remove("New");
				// Removing an id that is not in the menu is ignored.
				more.Remove("Missing");
				// RemoveAt(0) then drops Save, leaving only Grid.
				more.RemoveAt(0);
				Assert.Equal(new[] { "Grid" }, menu.Tools.Select(t => t.Key));
				more.ShowPopupMenu();
				Assert.True(menu.IsDroppedDown);
				more.Clear();
				Assert.Equal(0, more.Count);
			}
		}

		[Fact]
		public void TextBoxState_SetsTextQuietlyAndSeesTheUsersEdit()
		{
			using (Fixture f = new Fixture())
			{
				f.Manager.RegisterToolHandler("Find", new Log("Find"));
				ITextBoxToolState find = (ITextBoxToolState)f.Manager.GetTool("Find");
				TextBoxTool tool = (TextBoxTool)f.OnBar("Standard", "Find");
				// Setting Text from code updates the tool without running Execute.
				find.Text = "abc";
				Assert.Equal("abc", tool.Text);
				Assert.Equal(new[] { "Find.new" }, Log.Calls);
				Assert.False(find.IsInEdit);
				find.IsReadOnly = true;
				// Outside edit mode the read-only setting does not stick and reads back false.
				Assert.False(find.IsReadOnly);

				tool.EnterEditMode();
				find.IsReadOnly = true;
				Assert.True(find.IsInEdit);
				Assert.True(find.IsReadOnly);
				// In edit mode the setting reaches the editor's own text box.
				Assert.True(((EditorWithTextUIElement)tool.UIElement.ChildElements[0]).Editor.TextBox.ReadOnly);
				tool.ExitEditMode();
				Assert.False(find.IsInEdit);
			}
		}

		[Fact]
		public void ToolState_ActsOnTheTool()
		{
			using (Fixture f = new Fixture())
			{
				IToolState save = f.Manager.GetTool("Save");
				// Enabled and Tooltip go to the tool's shared properties, so every instance of the
				// tool sees them.
				save.Enabled = false;
				save.Tooltip = "Keep it";
				Assert.False(f.OnBar("Standard", "Save").SharedProps.Enabled);
				Assert.Equal("Keep it", f.OnBar("Standard", "Save").SharedProps.ToolTipText);

				Rectangle bounds = save.Bounds;
				Assert.False(bounds.IsEmpty);
				Assert.Equal(bounds, f.OnBar("Standard", "Save").Bounds);
				// Bounds are screen coordinates, so they fall inside the form's client area mapped
				// to the screen.
				Assert.True(f.Form.RectangleToScreen(f.Form.ClientRectangle).Contains(bounds));
				// Secret sits only on the hidden toolbar, so it has no on-screen bounds.
				Assert.True(f.Manager.GetTool("Secret").Bounds.IsEmpty);
			}
		}

		[Fact]
		public void Toolbar_ShowsItsStateAndTakesTools()
		{
			using (Fixture f = new Fixture())
			{
				// A toolbar is looked up by pane name and toolbar key.
				IToolbar hidden = f.Manager.GetToolbar("Main", "Hidden");
				Assert.False(hidden.Visible);
				Assert.False(hidden.IsMenuBar);
				Assert.Equal("Hidden", hidden.Caption);
				hidden.Visible = true;
				hidden.AddTool("Save");

				UltraToolbar toolbar = Fixture.Suite(f.Form).Toolbars["Hidden"];
				Assert.True(toolbar.Visible);
				// AddTool appends after the tools the toolbar already holds.
				Assert.Equal(new[] { "Secret", "Save" }, toolbar.Tools.Select(t => t.Key));
				// An unknown toolbar key returns null rather than throwing.
				Assert.Null(f.Manager.GetToolbar("Main", "Missing"));
			}
		}
	}
}
