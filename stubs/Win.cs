// Stand-in for the commercial control suite that src/ is built on (no package registry serves
// it), written from what src/ calls. It draws nothing. See shared/STANDIN.md and the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>A boolean that may be left to its default.</summary>
	public enum DefaultableBoolean
	{
		Default = 0,
		True,
		False,
	}

	/// <summary>How text that does not fit is cut.</summary>
	public enum TextTrimming
	{
		None = 0,
		EllipsisCharacter,
	}

	/// <summary>Font settings of an appearance.</summary>
	public class FontData
	{
		private DefaultableBoolean m_bold;

		public DefaultableBoolean Bold
		{
			get { return m_bold; }
			set { m_bold = value; }
		}
	}

	/// <summary>
	/// Appearance settings. Image holds an image-list index or an Image.
	/// </summary>
	public class Appearance
	{
		private object m_image;
		private readonly FontData m_fontData = new FontData();
		private TextTrimming m_textTrimming;

		public object Image
		{
			get { return m_image; }
			set { m_image = value; }
		}

		public FontData FontData
		{
			get { return m_fontData; }
		}

		public TextTrimming TextTrimming
		{
			get { return m_textTrimming; }
			set { m_textTrimming = value; }
		}
	}

	/// <summary>A list that drops down.</summary>
	public interface IValueList
	{
		bool IsDroppedDown { get; }

		void CloseUp();
	}

	/// <summary>One entry of a value list: a data value and the text shown for it.</summary>
	public class ValueListItem
	{
		private readonly object m_dataValue;
		private readonly string m_displayText;

		public ValueListItem(object dataValue, string displayText)
		{
			m_dataValue = dataValue;
			m_displayText = displayText;
		}

		public object DataValue
		{
			get { return m_dataValue; }
		}

		public string DisplayText
		{
			get { return m_displayText; }
		}
	}

	/// <summary>The items of a value list, in order.</summary>
	public class ValueListItemsCollection : IEnumerable<ValueListItem>
	{
		private readonly List<ValueListItem> m_items = new List<ValueListItem>();

		public int Count
		{
			get { return m_items.Count; }
		}

		public ValueListItem this[int index]
		{
			get { return m_items[index]; }
		}

		public ValueListItem Add(object dataValue, string displayText)
		{
			ValueListItem item = new ValueListItem(dataValue, displayText);
			m_items.Add(item);
			return item;
		}

		/// <summary>Removes the given item, or the first item whose data value equals it.</summary>
		public void Remove(object value)
		{
			int index = m_items.FindIndex(i => i == value || Equals(i.DataValue, value));
			if (0 <= index)
				m_items.RemoveAt(index);
		}

		public void RemoveAt(int index)
		{
			m_items.RemoveAt(index);
		}

		public void Clear()
		{
			m_items.Clear();
		}

		public int IndexOf(ValueListItem item)
		{
			return null == item ? -1 : m_items.IndexOf(item);
		}

		public IEnumerator<ValueListItem> GetEnumerator()
		{
			return m_items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// A list of values that a combo shows; it is dropped down until CloseUp.
	/// </summary>
	public class ValueList : IValueList
	{
		private readonly ValueListItemsCollection m_items = new ValueListItemsCollection();
		private Action m_closedUp;

		public ValueListItemsCollection ValueListItems
		{
			get { return m_items; }
		}

		/// <summary>Gets the first item with the data value, or null.</summary>
		public ValueListItem FindByDataValue(object dataValue)
		{
			foreach (ValueListItem item in m_items)
			{
				if (Equals(item.DataValue, dataValue))
					return item;
			}
			return null;
		}

		public bool IsDroppedDown
		{
			get { return null != m_closedUp; }
		}

		/// <summary>Closes the drop-down and tells whoever dropped it down.</summary>
		public void CloseUp()
		{
			Action closedUp = m_closedUp;
			m_closedUp = null;
			if (null != closedUp)
				closedUp();
		}

		/// <summary>Drops the list down; closedUp runs when it closes.</summary>
		internal void DropDown(Action closedUp)
		{
			m_closedUp = closedUp;
		}
	}

	/// <summary>The area of a shown element, with the elements inside it.</summary>
	public class UIElement
	{
		private readonly Rectangle m_rect;
		private readonly List<UIElement> m_childElements = new List<UIElement>();

		public UIElement(Rectangle rect)
		{
			m_rect = rect;
		}

		public Rectangle Rect
		{
			get { return m_rect; }
		}

		public bool HasChildElements
		{
			get { return 0 < m_childElements.Count; }
		}

		public List<UIElement> ChildElements
		{
			get { return m_childElements; }
		}
	}

	/// <summary>The element of a text editor in edit mode.</summary>
	public class EditorWithTextUIElement : UIElement
	{
		private readonly EditorWithText m_editor;

		public EditorWithTextUIElement(Rectangle rect, EditorWithText editor) : base(rect)
		{
			m_editor = editor;
		}

		public EditorWithText Editor
		{
			get { return m_editor; }
		}
	}

	/// <summary>A text editor: the WinForms TextBox that the user types into.</summary>
	public class EditorWithText
	{
		private readonly TextBox m_textBox = new TextBox();

		public TextBox TextBox
		{
			get { return m_textBox; }
		}
	}
}
