using System;
using System.Reflection;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
	/// <summary>
	/// The base of the type tool handler.
	/// </summary>
	public class TypeToolHandler : ToolHandlerBase
	{
		private	const string	CatError = "[ERROR] TypeToolHandler";
		private Assembly		m_assembly;
		private string			m_type;

		/// <summary>
		/// The default constructor.
		/// </summary>
		public TypeToolHandler(){}

		/// <summary>
		/// Chain the <see cref="IToolHandler"/> object that this <see cref="TypeToolHandler"/> instance represents.
		/// </summary>
		/// <param name="handler">The <see cref="IToolHandler"/> object to be represented.</param>
		public TypeToolHandler(IToolHandler handler) : base(handler){}

		/// <summary>
		/// The full name of the type of the tool handler.
		/// </summary>
		[XmlAttribute("type")]
		public string Type
		{
			get{ return m_type; }
			set{ m_type = value; }
		}

		/// <summary>
		/// Sets the assembly
		/// </summary>
		internal Assembly Assembly
		{
			set{ m_assembly = value; }
		}

		/// <summary>
		/// Gets the handler object.
		/// </summary>
		/// <returns></returns>
		internal override IToolHandler GetHandler()
		{
			// Requires Assembly to be set before this call; Type must be a full type name in that
			// assembly.
			Type	t = m_assembly.GetType(m_type);
			// The type needs a public parameterless constructor; a type that does not implement
			// IToolHandler gives null with no trace.
			if ( null != t )
				return Activator.CreateInstance(t) as IToolHandler;

			// Also reached when Type names no type in the assembly; callers get null and must
			// handle a handler that never loads.
			Trace.WriteLineIf(ts.TraceError, "Failed to create handler object:" + m_type, CatError);
			return null;
		}

	}

	/// <summary>
	/// The tool handler registered by category.
	/// </summary>
	public class CategoryToolHandler : TypeToolHandler
	{
		/// <summary>
		/// Category is used in place of a tool id, so one handler can serve every tool in that
		/// category.
		/// </summary>
		private string			m_category;

		/// <summary>
		/// The default constructor.
		/// </summary>
		public CategoryToolHandler(){}

		/// <summary>
		/// Constructs the <see cref="CategoryToolHandler"/> object with the category and the handler object.
		/// </summary>
		/// <param name="category">The category of the handler object.</param>
		/// <param name="handler">The handler object.</param>
		public CategoryToolHandler(string category, IToolHandler handler) : base(handler)
		{
			m_category = category;
		}

		/// <summary>
		/// The category of the handler object.
		/// </summary>
		[XmlAttribute("category")]
		public string Category
		{
			get{ return m_category; }
			set{ m_category = value; }
		}
	}

	/// <summary>
	/// The tool handler registered by tool id.
	/// </summary>
	public class ToolHandler : TypeToolHandler
	{
		/// <summary>
		/// Id ties this handler to a single tool rather than to a category.
		/// </summary>
		private string			m_id;

		/// <summary>
		/// The tool id of the tool handler.
		/// </summary>
		[XmlAttribute("id")]
		public string Id
		{
			get{ return m_id; }
			set{ m_id = value; }
		}
	}
}
