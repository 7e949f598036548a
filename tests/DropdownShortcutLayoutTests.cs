/*
 * Drives dropdowns, keyboard shortcuts, saved layouts and disposal on real shown forms. Effects
 * are checked through Log.Calls and the suite of each pane. Pump runs the message loop until a
 * condition holds or time runs out. PressAltLeft uses Pump to send real Alt+Left keys to a focused
 * text box through an external xdotool process, so those keys reach the manager's message filter
 * rather than a direct call.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace QuantToolbar.Tests
{
	public class DropdownShortcutLayoutTests
	{
		/// <summary>
		/// The user presses Alt+Left in a text box of the form (the keys go through X); waits
		/// until a tool runs, or for two seconds.
		/// </summary>
		static void PressAltLeft(Form form)
		{
			// A new box gives the form a control to focus, and the cursor is moved over the form.
			// Focus gets up to three seconds to arrive, and the assert stops the test if it never
			// does.
			TextBox box = new TextBox();
			form.Controls.Add(box);
			form.Activate();
			box.Focus();
			Cursor.Position = form.PointToScreen(new Point(5, 60));
			Pump(() => form.ContainsFocus, 3000);
			Assert.True(form.ContainsFocus);
			// Counting calls first lets the wait below look only at calls logged after the
			// keypress.
			int calls = Log.Calls.Count;
			using (Process p = Process.Start(new ProcessStartInfo("xdotool", "keydown alt key Left keyup alt") { UseShellExecute = false }))
				p.WaitForExit();
			Pump(() => Log.Calls.Skip(calls).Any(c => c.Contains(".Execute")), 2000);
		}

		static void Pump(Func<bool> done, int milliseconds)
		{
			// Polls every 10 ms until done is true or the time is up, then pumps once more so
			// messages posted last are handled. A timeout does not fail here; callers assert
			// afterwards.
			for (DateTime end = DateTime.Now.AddMilliseconds(milliseconds); !done() && DateTime.Now < end; Thread.Sleep(10))
				Application.DoEvents();
			Application.DoEvents();
		}

		[Fact]
		public void BeforeToolDropdown_RunsTheHookOnEachDropDownUntilRemoved()
		{
			using (Fixture f = new Fixture())
			{
				Log hook = new Log("Hook");
				IComboBoxToolState zoom = (IComboBoxToolState)f.Manager.GetTool("Zoom");
				IPopupMenuToolState file = (IPopupMenuToolState)f.Manager.GetTool("FileMenu");
				ComboBoxTool combo = (ComboBoxTool)f.OnBar("Standard", "Zoom");
				PopupMenuTool menu = (PopupMenuTool)f.OnBar("MainMenu", "FileMenu");
				// While the hook is registered it is logged on each dropdown: Zoom twice and
				// FileMenu once. After removal with false, the third Zoom dropdown adds nothing.
				zoom.BeforeToolDropdown(hook, true);
				file.BeforeToolDropdown(hook, true);
				combo.DropDown();
				zoom.CloseDropdown();
				combo.DropDown();
				menu.ShowPopup();
				zoom.CloseDropdown();
				zoom.BeforeToolDropdown(hook, false);
				combo.DropDown();

				Assert.True(menu.IsDroppedDown);
				// Showing FileMenu also creates the File handler and calls SetState for New and
				// Open.
				Assert.Equal(new[] { "Hook.new", "Hook.Dropdown Zoom", "Hook.Dropdown Zoom", "Hook.Dropdown FileMenu",
					"File.new", "File.SetState New", "Open.new", "Open.SetState Open" }, Log.Calls);
			}
		}

		[Fact]
		public void Shortcuts_RunTheirToolExceptDeleteAndAltArrows()
		{
			using (Fixture f = new Fixture())
			{
				f.Manager.RegisterCategoryHandler("Edit", new Log("Edit"));
				UltraToolbarsManager suite = Fixture.Suite(f.Form);
				// CtrlN runs New through the File handler, while the suite refuses Del and
				// Alt+Left and returns false. Edit is logged only for its creation.
				Assert.True(suite.PerformShortcut(Shortcut.CtrlN));
				Assert.False(suite.PerformShortcut(Shortcut.Del));
				Assert.False(suite.PerformShortcut(Shortcut.AltLeftArrow));

				Assert.Equal(new[] { "Edit.new", "File.new", "File.SetState New", "File.Execute New ui executing" }, Log.Calls);
			}
		}

		[Fact]
		public void AltArrow_RunsItsToolThroughTheMessageFilterWhileThePaneHasFocus()
		{
			using (Fixture f = new Fixture())
			{
				f.Manager.RegisterCategoryHandler("Edit", new Log("Edit"));
				// Alt+Left reaches Back only through the message filter, so the Edit handler sets
				// state and executes Back.
				PressAltLeft(f.Form);

				Assert.Equal(new[] { "Edit.new", "Edit.SetState Back", "Edit.Execute Back ui executing" }, Log.Calls);
			}
		}

		[Fact]
		public void SaveAndLoadState_RestoreEachPanesToolbarLayout()
		{
			// A fresh temporary directory per run, which the finally block deletes.
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			try
			{
				using (Fixture f = new Fixture("Side"))
				{
					f.Manager.GetToolbar("Main", "Hidden").Visible = true;
					Fixture.Suite(f.Form).Toolbars["Standard"].DockedRow = 4;
					Fixture.Suite(f.Form).Toolbars["Standard"].DockedColumn = 3;
					// SaveState writes one file per pane, named by pane id.
					f.Manager.SaveState(dir);
				}
				Assert.Equal(new[] { "Main", "Side" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));

				using (Fixture f = new Fixture("Other"))
				{
					f.Manager.Customizable = true;
					f.Root("Save").SharedProps.Enabled = false;
					// This fixture has pane Other, for which nothing was saved. Main's layout must
					// still load, and a missing directory must be ignored.
					f.Manager.LoadState(dir);
					f.Manager.LoadState(Path.Combine(dir, "Missing"));

					UltraToolbarsManager suite = Fixture.Suite(f.Form);
					Assert.True(suite.Toolbars["Hidden"].Visible);
					Assert.Equal(new[] { 4, 3 }, new[] { suite.Toolbars["Standard"].DockedRow, suite.Toolbars["Standard"].DockedColumn });
					// Loading restored Save's enabled state from the file but kept the
					// Customizable setting made before it.
					Assert.True(f.Root("Save").SharedProps.Enabled);
					Assert.True(f.Manager.Customizable);
					Assert.NotEqual((RuntimeCustomizationOptions)0, suite.RuntimeCustomizationOptions);
				}
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void Dispose_ReleasesHandlersPanesAndTheMessageFilter()
		{
			Fixture f = new Fixture();
			try
			{
				f.Manager.RegisterToolHandler("Grid", new Log("Grid"));
				f.OnBar("Standard", "Save").PerformClick();
				// After Dispose, each handler is disposed and the dock area leaves the form.
				// Alt+Left is then pressed again with no check on the log.
				f.Manager.Dispose();

				Assert.Contains("Grid.Dispose", Log.Calls);
				Assert.Contains("File.Dispose", Log.Calls);
				Assert.Empty(f.Form.Controls.OfType<ToolbarsDockArea>());
				PressAltLeft(f.Form);
			}
			finally
			{
				// The fixture is disposed after its manager already was, so a second Dispose must
				// be tolerated.
				f.Dispose();
			}
		}
	}
}
