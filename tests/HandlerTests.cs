/*
 * Checks which handler runs a tool and when a click reaches Execute. It covers handlers named in
 * the embedded Tools.xml, which are created on first use, and handlers registered in code for a
 * tool or a category. It also covers cancelling through ToolExecuting or a disabled state, and
 * UpdateToolbarsStates visiting only visible panes.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace QuantToolbar.Tests
{
	public class HandlerTests
	{
		[Fact]
		public void XmlHandlers_AreCreatedOnFirstUseAndAToolsOwnHandlerWins()
		{
			using (Fixture f = new Fixture())
			{
				Assert.Empty(Log.Calls);
				PopupMenuTool menu = (PopupMenuTool)f.OnBar("MainMenu", "FileMenu");
				menu.Tools["New"].PerformClick();
				menu.Tools["Open"].PerformClick();

				// New has no handler of its own and falls to the File category handler; Open's own
				// OpenHandler is used instead of the category handler.
				Assert.Equal(new[] { "File.new", "File.SetState New", "File.Execute New ui executing",
					"Open.new", "Open.SetState Open", "Open.Execute Open ui executing" }, Log.Calls);
			}
		}

		[Fact]
		public void CodeHandlers_RunForTheirToolOrCategory()
		{
			using (Fixture f = new Fixture())
			{
				f.Manager.RegisterCategoryHandler("View", new Log("View"));
				f.Manager.RegisterToolHandler("Grid", new Log("Grid"));
				// Grid's tool handler wins over the View category handler, while Zoom's selection
				// change and Find's text change run through View.
				f.OnBar("Standard", "Grid").PerformClick();
				((ComboBoxTool)f.Root("Zoom")).ValueList.ValueListItems.Add(1, "One");
				((ComboBoxTool)f.OnBar("Standard", "Zoom")).SelectedIndex = 0;
				((TextBoxTool)f.OnBar("Standard", "Find")).Text = "abc";

				Assert.Equal(new[] { "View.new", "Grid.new", "Grid.SetState Grid", "Grid.Execute Grid ui executing",
					"View.SetState Zoom", "View.Execute Zoom ui executing", "View.SetState Find", "View.Execute Find ui executing" }, Log.Calls);
			}
		}

		[Fact]
		public void Execute_IsCancelledByToolExecutingOrADisabledStateAndNeedsAHandler()
		{
			using (Fixture f = new Fixture())
			{
				ToolBase save = f.OnBar("Standard", "Save");
				// Cancelling ToolExecuting stops the click before the handler is created or asked
				// for its state.
				CancelEventHandler cancel = (s, e) => { Log.Calls.Add("Executing"); e.Cancel = true; };
				f.Manager.ToolExecuting += cancel;
				save.PerformClick();
				f.Manager.ToolExecuting -= cancel;
				Assert.Equal(new[] { "Executing" }, Log.Calls);

				Log.Calls.Clear();
				f.Manager.RegisterToolHandler("Grid", new Log("Grid") { OnSetState = s => s.Enabled = false });
				f.OnBar("Standard", "Grid").PerformClick();
				// A SetState that disables the tool stops Execute, yet the toolbar tool itself
				// stays enabled.
				Assert.Equal(new[] { "Grid.new", "Grid.SetState Grid" }, Log.Calls);
				Assert.True(f.Root("Grid").SharedProps.Enabled);

				Log.Calls.Clear();
				// A tool with no handler does nothing when clicked.
				f.OnBar("Standard", "Status").PerformClick();
				Assert.Empty(Log.Calls);
			}
		}

		[Fact]
		public void UpdateToolbarsStates_SetsStatesOfVisibleToolbarsOnly()
		{
			using (Fixture f = new Fixture())
			{
				f.Manager.RegisterCategoryHandler("View", new Log("View"));
				f.Manager.UpdateToolbarsStates();
				// The File handler is created lazily at FileMenu, and New and Open inside that
				// menu get no SetState.
				Assert.Equal(new[] { "View.new", "File.new", "File.SetState FileMenu", "File.SetState Save", "View.SetState Grid", "View.SetState Small", "View.SetState Large", "View.SetState Zoom",
					"View.SetState Find", "View.SetState Status", "View.SetState More" }, Log.Calls);
				Assert.Equal(StateButtonMenuDisplayStyle.DisplayCheckmark, ((StateButtonTool)f.OnBar("Standard", "Grid")).MenuDisplayStyle);

				Log.Calls.Clear();
				// With its form hidden, no toolbar is visible, so the update makes no handler
				// calls at all.
				f.Form.Hide();
				f.Manager.UpdateToolbarsStates();
				Assert.Empty(Log.Calls);
			}
		}
	}
}
