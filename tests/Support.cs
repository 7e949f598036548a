using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: ToolDefinitionAssembly(ToolDefinitionResourceName = "QuantToolbar.Tests.Tools.xml",
	MethodNavigatorResourceName = "QuantToolbar.Tests.Navigator.xml", ToolResourceName = "QuantToolbar.Tests.Strings")]

namespace QuantToolbar.Tests
{
	/// <summary>The caller's manager: it hands its UI state to the handlers.</summary>
	class TestManager : ToolbarsManagerBase
	{
		protected override object UIState
		{
			get { return "ui"; }
		}
	}

	/// <summary>A handler that logs, in order, what it is asked to do.</summary>
	public class Log : IToolHandler, IToolBeforeDropdownHandler, IDisposable
	{
		public static readonly List<string> Calls = new List<string>();
		/// <summary>What SetState does to the state, if anything.</summary>
		public Action<IToolState> OnSetState;
		readonly string m_name;

		public Log() : this("Log") { }

		public Log(string name)
		{
			m_name = name;
			Calls.Add(name + ".new");
		}

		public void SetState(IToolState state, object uiState)
		{
			Calls.Add(m_name + ".SetState " + state.Id);
			if (OnSetState != null)
				OnSetState(state);
		}

		public void Execute(IToolState state, object uiState)
		{
			Calls.Add(m_name + ".Execute " + state.Id + " " + uiState + (state.Executing ? " executing" : ""));
		}

		public void Dropdown(IToolState state, object uiState)
		{
			Calls.Add(m_name + ".Dropdown " + state.Id);
		}

		public void Dispose()
		{
			Calls.Add(m_name + ".Dispose");
		}
	}

	/// <summary>The category handler that Tools.xml names.</summary>
	public class FileHandler : Log
	{
		public FileHandler() : base("File") { }
	}

	/// <summary>The tool handler that Tools.xml names.</summary>
	public class OpenHandler : Log
	{
		public OpenHandler() : base("Open") { }
	}

	/// <summary>The embedded strings, and a bitmap for every name that ends in "Image".</summary>
	class Resources : ResourceManager
	{
		readonly ResourceManager m_strings = Fixture.Attribute.GetToolResource(Fixture.Assembly);

		public override string GetString(string name)
		{
			return m_strings.GetString(name);
		}

		public override object GetObject(string name)
		{
			return name.EndsWith("Image") ? new Bitmap(16, 16) : m_strings.GetObject(name);
		}
	}

	/// <summary>
	/// A shown Form holding pane "Main" (and more panes where asked), set up as a caller does
	/// from the definitions embedded in this assembly.
	/// </summary>
	class Fixture : IDisposable
	{
		public static readonly Assembly Assembly = typeof(Fixture).Assembly;
		public static readonly ToolDefinitionAssemblyAttribute Attribute = ToolDefinitionAssemblyAttribute.GetAttribute(Assembly);
		public readonly Form Form = new Form();
		public readonly TestManager Manager = new TestManager();
		public readonly List<Form> Panes = new List<Form>();

		public Fixture(params string[] morePanes) : this(null, morePanes) { }

		public Fixture(Action<TestManager> beforeSetup, params string[] morePanes)
		{
			Log.Calls.Clear();
			Form.Show();
			Manager.AddPane("Main", Form);
			foreach (string pane in morePanes)
			{
				Form f = new Form();
				f.Show();
				Panes.Add(f);
				Manager.AddPane(pane, f);
			}
			if (beforeSetup != null)
				beforeSetup(Manager);
			Manager.SetupToolbars(Attribute.LoadDefinitions(Assembly), Assembly, new Resources());
			Log.Calls.Clear();
		}

		/// <summary>The stand-in's manager of a pane, reached from its container's dock area.</summary>
		public static UltraToolbarsManager Suite(Control container)
		{
			return container.Controls.OfType<ToolbarsDockArea>().Single().ToolbarsManager;
		}

		public ToolBase Root(string id)
		{
			return Suite(Form).Tools[id];
		}

		public ToolBase OnBar(string toolbar, string id)
		{
			return Suite(Form).Toolbars[toolbar].Tools[id];
		}

		public void Dispose()
		{
			Manager.Dispose();
			Form.Dispose();
			Panes.ForEach(f => f.Dispose());
		}
	}
}
