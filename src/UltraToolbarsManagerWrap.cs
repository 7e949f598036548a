using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;


namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
	/// <summary>
	/// Summary description for UltraToolbarsManagerWrap.
	/// </summary>
	internal class UltraToolbarsManagerWrap : UltraToolbarsManager
	{
		private ToolbarsManagerBase		m_manager;

		internal UltraToolbarsManagerWrap(ToolbarsManagerBase manager)
		{
			// Every toolbar event below is forwarded to this manager, so it must not be null.
			m_manager = manager;

			// Show shortcut keys in the tooltips.
			this.ShowShortcutsInToolTips = true;
		}

		protected override void Dispose( bool disposing )
		{
			try
			{
			}
			finally
			{
				// Base disposal runs in finally so the underlying toolbars manager is always
				// released.
				base.Dispose (disposing);
			}
		}

		/// <summary>
		/// Gets the toolbars manager.
		/// </summary>
		internal ToolbarsManagerBase Manager
		{
			get { return m_manager; }
		}

		/// <summary>
		/// Handles BeforeToolDropdown event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnBeforeToolDropdown(Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
		{
			// Call default
			base.OnBeforeToolDropdown (e);

			// Sink
			m_manager.BeforeToolDropdown(e);
		}

		/// <summary>
		/// Handles AfterToolCloseup event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnAfterToolCloseup(Infragistics.Win.UltraWinToolbars.ToolDropdownEventArgs e)
		{
			// Call default
			base.OnAfterToolCloseup (e);

			// Sink
			m_manager.AfterToolCloseup(e);
		}

		/// <summary>
		/// Handles ToolClick event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnToolClick(ToolClickEventArgs e)
		{
			// Call default
			base.OnToolClick (e);

			// Sink
			m_manager.ToolClick(e);
		}

		/// <summary>
		/// Handles the ValueChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnToolValueChanged(ToolEventArgs e)
		{
			// Call default
			base.OnToolValueChanged (e);

			// Sink
			m_manager.ToolValueChanged(e);
		}

		/// <summary>
		/// Handles <see cref="BeforeShortcutKeyProcessed"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnBeforeShortcutKeyProcessed(Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventArgs e)
		{
			// Call default
			base.OnBeforeShortcutKeyProcessed (e);

			// Special shortcut
			switch ( e.Tool.SharedProps.Shortcut )
			{
			// These keys are cancelled before the toolbars manager handles them, so focused
			// controls keep using Delete and Alt with an arrow key instead of the tool shortcut
			// taking over.
			case System.Windows.Forms.Shortcut.Del:
			case System.Windows.Forms.Shortcut.AltLeftArrow:
			case System.Windows.Forms.Shortcut.AltUpArrow:
			case System.Windows.Forms.Shortcut.AltRightArrow:
			case System.Windows.Forms.Shortcut.AltDownArrow:
				// No default
				e.Cancel = true;
				break;
			}
		}
	}
}
