/*
 * Forwards tool state updates and tool execution to an IToolHandler, which is either passed to the
 * constructor or fetched on first use through the overridable GetHandler. Disposing releases the
 * handler if it is disposable.
 */
using System;

using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinExplorerBar;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
    public class ToolHandlerBase : IDisposable
    {
        private IToolHandler m_handler = null;

        internal ToolHandlerBase() { }

        internal ToolHandlerBase(IToolHandler handler)
            : this()
        {
            m_handler = handler;
        }

        /// <summary>
        /// The finalizer path passes false, so it leaves the handler untouched.
        /// </summary>
        ~ToolHandlerBase()
        {
            Dispose(false);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_handler is IDisposable)
                    ((IDisposable)m_handler).Dispose();

                // Clearing the field makes a later SetState or Execute ask GetHandler again.
                m_handler = null;
            }
        }

        #endregion

        internal void SetState(IToolState tool, object uiState)
        {
            if (m_handler == null)
                m_handler = GetHandler();

            // If no handler can be obtained, the call is skipped without error.
            if (m_handler != null)
                m_handler.SetState(tool, uiState);
        }

        internal void Execute(IToolState tool, object uiState)
        {
            if (m_handler == null)
                m_handler = GetHandler();

            if (m_handler != null)
                m_handler.Execute(tool, uiState);
        }

        /// <summary>
        /// The base version just returns the field, so without a constructor handler or an
        /// override, nothing is ever invoked.
        /// </summary>
        internal virtual IToolHandler GetHandler()
        {
            return m_handler;
        }
    }
}
