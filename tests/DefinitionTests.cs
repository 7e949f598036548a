using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace QuantToolbar.Tests
{
	public class DefinitionTests
	{
		[Fact]
		public void SetupToolbars_BuildsMenuBarAndToolbarFromXml()
		{
			const string xml = "<Tools><MenuBar id='Menu' pane='Main'><Menu id='File'><Button id='New'/><Separator/><Button id='Quit'/></Menu></MenuBar>"
				+ "<Toolbar id='Bar' pane='Main'><CheckButton id='Grid'/><ComboBox id='Zoom'/></Toolbar></Tools>";
			ToolDefinitions definitions = (ToolDefinitions)new XmlSerializer(typeof(ToolDefinitions)).Deserialize(new StringReader(xml));
			using (Form form = new Form())
			using (TestManager manager = new TestManager())
			{
				form.Show();
				manager.AddPane("Main", form);
				manager.SetupToolbars(definitions, typeof(DefinitionTests).Assembly, null);

				Assert.Equal(new[] { "Menu", "Bar" }, manager.GetToolbarIds("Main"));
				Assert.True(manager.GetToolbar("Main", "Menu").IsMenuBar);
				Assert.Equal("Bar", manager.GetToolbar("Main", "Bar").Caption);
				Assert.True(manager.ContainsTool("Quit"));
				Assert.IsAssignableFrom<ICheckToolState>(manager.GetTool("Grid"));
				Assert.IsAssignableFrom<IComboBoxToolState>(manager.GetTool("Zoom"));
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
	}
}
