using System;
using System.Diagnostics;
using System.Xml.Serialization;

using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
	/// <summary>
	/// Summary description for ExplorerBarGroup.
	/// </summary>
	public class ExplorerBarGroup
	{
		private const string	CatWarning = "[WARNING] ExplorerBarGroup";
		private string			m_id;
		private bool			m_expanded = true;
		private ToolDefinitionBase[]	m_tools;
		private string			m_image;

		/// <summary>
		/// The id of the explorer group.
		/// </summary>
		[XmlAttribute("id")]
		public string Id
		{
			get{ return m_id; }
			set{ m_id = value; }
		}

		/// <summary>
		/// The large image to be associated with the group.
		/// </summary>
		[XmlAttribute("largeImage")]
		public string LargeImage
		{
			get{ return m_image; }
			set{ m_image = value; }
		}

		/// <summary>
		/// True if the expandbar group label is expanded.
		/// </summary>
		[XmlAttribute("expanded")]
		public bool Expanded
		{
			get{ return m_expanded; }
			set{ m_expanded = value; }
		}

		/// <summary>
		/// The tools of the group.
		/// </summary>
		[XmlElement("Button", typeof(ButtonDefinition))]
		[XmlElement("CheckButton", typeof(CheckButtonDefinition))]
		[XmlElement("Separator", typeof(SeparatorDefinition))]
		public ToolDefinitionBase[] Tools
		{
			get{ return m_tools; }
			set{ m_tools = value; }
		}

		/// <summary>
		/// Setups the ExplorerBar group object.
		/// </summary>
		/// <param name="toolbarsMgr">The toolbar manager that will own the expandbar.</param>
		/// <param name="group">The UltraExplorerBarGroup object to be setup.</param>
		internal void SetupGroup(ToolbarsManagerBase toolbarsMgr, UltraExplorerBarGroup group)
		{
			// Get resource manager
			System.Resources.ResourceManager resMgr = toolbarsMgr.ResourceManager;

			// Load group caption
			string caption = resMgr != null ? resMgr.GetString("Tool." + Id + ".Caption"): null;
			// A missing resource manager or a missing string both fall back to the id, so the
			// group always gets a caption and the Replace below never sees null.
			if ( null == caption )
			{
				Trace.WriteLineIf(ts.TraceWarning, "Caption is not found in resource. Group: " + Id, CatWarning);
				caption = Id;
			}
			// Every ampersand is removed, so a caption written with a mnemonic marker shows as
			// plain text on the group header.
			caption = caption.Replace("&", "");
			group.Text = caption;

			// Apply the expanded state
			group.Expanded = m_expanded;

			// Set image
			if ( null != m_image )
			{
				// Get image index
				if ( false == toolbarsMgr.ImageListLarge.Images.ContainsKey(m_image) && null != resMgr )
				{
					// The image is loaded from resources only once per key; later groups with the
					// same key reuse the entry already cached in the large image list.
					object img = resMgr.GetObject(m_image);
					if ( img is System.Drawing.Image )
						toolbarsMgr.ImageListLarge.Images.Add(m_image, (System.Drawing.Image)img);
				}

				// Set image
				int index = toolbarsMgr.ImageListLarge.Images.IndexOfKey(m_image);
				// A key that is neither cached nor an image in resources gives -1, and the group
				// is then left without an image.
				if ( 0 <= index )
				{
					group.Settings.AppearancesLarge.HeaderAppearance.Image = index;
					group.Settings.AppearancesLarge.Appearance.Image = index; 
				}
			}
		}
	}
}
