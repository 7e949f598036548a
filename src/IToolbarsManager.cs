using System.Drawing;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
	/// <summary>
	/// The toolbar state interface.
	/// </summary>
	public interface IToolbar
	{
		/// <summary>
		/// Gets or sets whether the toolbar is visible.
		/// </summary>
		bool Visible{ get; set;}

		/// <summary>
		/// Gets whether the toolbar is the menu bar.
		/// </summary>
		bool IsMenuBar{ get;}

		/// <summary>
		/// Gets the caption of the toolbar.
		/// </summary>
		string Caption{ get;}

		/// <summary>
		/// Adds a tool to the toolbar.
		/// </summary>
		/// <param name="id">The tool id to be added.</param>
		void AddTool(string id);
	}

	/// <summary>
	/// The toolbars manager interface.
	/// </summary>
	public interface IToolbarsManager
	{
		/// <summary>
		/// Determines whether a tool/group is registered.
		/// </summary>
		/// <param name="id">Tool/group id</param>
		bool ContainsTool(string id);

		/// <summary>
		/// Removes a tool/group from the toolbars manager.
		/// </summary>
		/// <param name="id">Tool/group id</param>
		void RemoveTool(string id);

		/// <summary>
		/// Registers a popup menu.
		/// </summary>
		/// <param name="id">The popup menu id.</param>
		/// <param name="category">The category of the popup menu.</param>
		/// <param name="caption">The caption of the popup menu.</param>
		/// <param name="tooltipText">The tooltip text of the popup menu.</param>
		void RegisterPopupMenu(string id, string category, string caption, string tooltipText);

		/// <summary>
		/// Registers a button.
		/// </summary>
		/// <param name="id">The button id.</param>
		/// <param name="category">The category of the button.</param>
		/// <param name="caption">The caption of the button.</param>
		/// <param name="tooltipText">The tooltip text of the button.</param>
		void RegisterButton(string id, string category, string caption, string tooltipText);

		/// <summary>
		/// Registers a check button.
		/// </summary>
		/// <param name="id">The button id.</param>
		/// <param name="category">The category of the button.</param>
		/// <param name="caption">The caption of the button.</param>
		/// <param name="tooltipText">The tooltip text of the button.</param>
		void RegisterCheckButton(string id, string category, string caption, string tooltipText);

		/// <summary>
		/// Registers a combo box.
		/// </summary>
		/// <param name="id">The combo box id.</param>
		/// <param name="category">The category of the combo box.</param>
		/// <param name="caption">The caption of the combo box.</param>
		/// <param name="tooltipText">The tooltip text of the combo box.</param>
		void RegisterComboBox(string id, string category, string caption, string tooltipText);

		/// <summary>
		/// Registers a label.
		/// </summary>
		/// <param name="id">The label id.</param>
		/// <param name="category">The category of the label.</param>
		/// <param name="caption">The caption of the label.</param>
		/// <param name="tooltip">The tooltip text of the label.</param>
		void RegisterLabel(string id, string category, string caption, string tooltip);

		/// <summary>
		/// Registers a category tool handler.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="handler">The handler.</param>
		void RegisterCategoryHandler(string category, IToolHandler handler);

		/// <summary>
		/// Registers a tool handler.
		/// </summary>
		/// <param name="id">The tool id.</param>
		/// <param name="handler">The handler.</param>
		void RegisterToolHandler(string id, IToolHandler handler);

		/// <summary>
		/// Gets the state object of a tool.
		/// </summary>
		/// <param name="id">The tool id.</param>
		/// <returns>The state object of the tool.</returns>
		IToolState GetTool(string id);

		/// <summary>
		/// Determines whether the toolbar is already accessible.
		/// </summary>
		/// <param name="paneId">The id of the dockable pane.</param>
		/// <param name="toolbarId">The toolbar id.</param>
		/// <returns>True if contains toolbar.</returns>
		bool ContainsToolbar(string paneId, string toolbarId);

		/// <summary>
		/// Gets the toolbar state object.
		/// </summary>
		/// <param name="paneId">The id of the dockable pane.</param>
		/// <param name="toolbarId">The toolbar id.</param>
		/// <returns>The toolbar state object.</returns>
		IToolbar GetToolbar(string paneId, string toolbarId);

		/// <summary>
		/// Adds a toolbar.
		/// </summary>
		/// <param name="paneId">The id of the dockable pane.</param>
		/// <param name="toolbarId">The toolbar id.</param>
		/// <param name="text">The text of the toolbar.</param>
		/// <param name="row">The dock row of the toolbar.</param>
		/// <param name="column">The dock column of the toolbar.</param>
		void AddToolbar(string paneId, string toolbarId, string text, int row, int column);

		/// <summary>
		/// Changes the tool image based on the id.
		/// </summary>
		/// <param name="id">The tool id.</param>
		/// <param name="image">The new image.</param>
		void SetToolImage(string id, Image image);
	}
}
