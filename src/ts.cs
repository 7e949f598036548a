/*
 * Holds one shared trace switch behind static flags, which callers pass to Trace.WriteLineIf so
 * error and warning messages are written only at the configured level.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Xml.XPath;
using System.Xml.Serialization;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinExplorerBar;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
	internal class ts
	{
		/// <summary>
		/// Private, so no instance can be made; only the static members are used.
		/// </summary>
		private ts(){}

		/// <summary>
		/// The level comes from the QuantToolbar switch setting in the application configuration;
		/// each flag is true at its level or any more detailed one.
		/// </summary>
		private static	TraceSwitch	_ts = new TraceSwitch("QuantToolbar", "QuantToolbar trace switch");

		/// <summary>
		/// This one reports the Info level.
		/// </summary>
		internal static bool TraceEnterFinish
		{
			get{ return _ts.TraceInfo; }
		}

		internal static bool TraceError
		{
			get{ return _ts.TraceError; }
		}

		internal static bool TraceWarning
		{
			get{ return _ts.TraceWarning; }
		}

		internal static bool TraceVerbose
		{
			get{ return _ts.TraceVerbose; }
		}
	}
}
