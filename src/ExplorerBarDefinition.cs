/*
 * Holds the root of the explorer bar definition XML; when deserialized, each repeated Group
 * element becomes one entry in Groups, in document order.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
	/// <summary>
	/// ExplorerBarDefinition のルート要素に対応するクラスです。
	/// </summary>
	[System.Xml.Serialization.XmlRoot("ExplorerBarDefinition")]
	public class ExplorerBarDefinition
	{
		private ExplorerBarGroup[] m_groups;

		/// <summary>
		/// 定義されているグループのコレクション
		/// </summary>
		[System.Xml.Serialization.XmlElement("Group", typeof(ExplorerBarGroup))]
		public ExplorerBarGroup[] Groups
		{
			get { return m_groups; }
			set { m_groups = value; }
		}
	}
}
