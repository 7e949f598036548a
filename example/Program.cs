using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinToolbars;

[assembly: ToolDefinitionAssembly(ToolDefinitionResourceName = "Example.Tools.xml",
	MethodNavigatorResourceName = "Example.Navigator.xml", ToolResourceName = "Example.Strings")]

namespace Example
{
	/// <summary>The program's toolbars manager: it hands its form to the handlers as the UI state.</summary>
	class ExampleToolbars : ToolbarsManagerBase
	{
		private readonly Form m_form;

		public ExampleToolbars(Form form)
		{
			m_form = form;
		}

		protected override object UIState
		{
			get { return m_form; }
		}
	}

	/// <summary>The category handler of every File tool, named in Tools.xml.</summary>
	public class FileCommands : IToolHandler
	{
		public void SetState(IToolState toolState, object uiState)
		{
			toolState.Enabled = true;
		}

		public void Execute(IToolState toolState, object uiState)
		{
			Console.WriteLine("FileCommands: " + toolState.Id + " in the window \"" + ((Form)uiState).Text + "\"");
		}
	}

	/// <summary>The tool handler of the Grid check button, named in Tools.xml.</summary>
	public class GridHandler : IToolHandler
	{
		public void SetState(IToolState toolState, object uiState)
		{
			toolState.Tooltip = ((ICheckToolState)toolState).Checked ? "Hide the grid" : "Show the grid";
		}

		public void Execute(IToolState toolState, object uiState)
		{
			Console.WriteLine("GridHandler: the grid is " + (((ICheckToolState)toolState).Checked ? "on" : "off"));
		}
	}

	static class Program
	{
		/// <summary>The caption of a tool, with the tools of a menu.</summary>
		static string Describe(ToolBase tool)
		{
			PopupMenuTool menu = tool as PopupMenuTool;
			return tool.SharedProps.Caption + (menu == null ? "" : " [" + string.Join(", ", menu.Tools.Select(Describe)) + "]");
		}

		[STAThread]
		static void Main()
		{
			Assembly assembly = typeof(Program).Assembly;
			ToolDefinitionAssemblyAttribute definitions = ToolDefinitionAssemblyAttribute.GetAttribute(assembly);
			ResourceManager resources = definitions.GetToolResource(assembly);
			using (Form form = new Form { Text = "Example" })
			using (ExampleToolbars toolbars = new ExampleToolbars(form))
			{
				UltraExplorerBar navigator = new UltraExplorerBar { Dock = DockStyle.Left };
				form.Controls.Add(navigator);
				form.Show();
				toolbars.AddPane("Main", form);
				toolbars.SetupToolbars(definitions.LoadDefinitions(assembly), assembly, resources);
				toolbars.SetupExplorerBar(navigator, definitions.LoadMethodDefinitions(assembly), resources);
				toolbars.UpdateToolbarsStates();

				// The stand-in's toolbars manager of the pane, reached from its dock area.
				UltraToolbarsManager pane = form.Controls.OfType<ToolbarsDockArea>().Single().ToolbarsManager;
				foreach (UltraToolbar toolbar in pane.Toolbars)
					Console.WriteLine(toolbar.Text + ": " + string.Join(", ", toolbar.Tools.Select(Describe)));
				Console.WriteLine("Context menu: " + Describe(pane.Tools["DocumentMenu"]));
				foreach (UltraExplorerBarGroup group in navigator.Groups)
					Console.WriteLine("Navigator " + group.Text + ": " + string.Join(", ", group.Items.Select(i => i.Text)));

				// The user clicks a toolbar button and a navigation item.
				pane.Toolbars["Standard"].Tools["Grid"].PerformClick();
				navigator.Groups["Documents"].Items["Open"].PerformClick();
				toolbars.UpdateToolbarsStates();
				Console.WriteLine("Grid tooltip: " + toolbars.GetTool("Grid").Tooltip);
			}
		}
	}
}
