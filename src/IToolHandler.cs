namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
	/// <summary>
	/// The popup menu dynamic handler.
	/// </summary>
	public interface IToolBeforeDropdownHandler
	{
		/// <summary>
		/// Handles DropDown event.
		/// </summary>
		/// <param name="toolState">Tool state.</param>
		/// <param name="uiState">UI state (Infragistics.Win.UltraWinToolbars.ToolDropdownEventArgs)</param>
		void Dropdown(IToolState toolState, object uiState);
	}
	
	/// <summary>
	/// The command tool object that encapsulates commands from <see cref="IToolbarsManager"/> and <see cref="IToolState"/>.
	/// </summary>
	public interface IToolHandler
	{
		/// <summary>
		/// The chance to initialize <see cref="IToolState"/> object.
		/// </summary>
		/// <param name="toolState">State of the tool.</param>
		/// <param name="uiState">UI state (Infragistics.Win.UltraWinToolbars.ToolDropdownEventArgs)</param>
		void SetState(IToolState toolState, object uiState);

		/// <summary>
		/// The command responding to tool click event.
		/// </summary>
		/// <param name="toolState">State of the tool.</param>
		/// <param name="uiState">UI state (Infragistics.Win.UltraWinToolbars.ToolClickEventArgs)</param>
		void Execute(IToolState toolState, object uiState);
	}
}
