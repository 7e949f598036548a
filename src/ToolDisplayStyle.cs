namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
	/// <summary>
	/// tool display style
	/// </summary>
	public enum ToolDisplayStyle
	{
		/// <summary>
		/// Default settings
		/// </summary>
		Default = 0,

		/// <summary>
		/// Only display image
		/// </summary>
		ImageOnly,

		/// <summary>
		/// Only display text label
		/// </summary>
		TextOnly,

		/// <summary>
		/// Both image and text label
		/// </summary>
		ImageAndText,
	}
}
