using System.Drawing;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Toolbar
{
	/// <summary>
	/// The common tool state interface.
	/// </summary>
	public interface IToolState
	{
		/// <summary>
		/// The id of the tool state.
		/// </summary>
		string Id{ get;}

		/// <summary>
		/// Gets or sets the value indicating whether or not the tool state is enabled.
		/// </summary>
		bool Enabled{ get; set;}

		/// <summary>
		/// Determines whether the tool is excuting commands in OnToolClick, OnToolValueChanged, etc.
		/// To avoid reentrant, you can be disable the newly comming event, and re-enable at the end
		/// of the excuting method.
		/// </summary>
		bool Executing{ get;}

		/// <summary>
		/// Gets the screen coordinate of the tool.
		/// </summary>
		Rectangle Bounds{ get;}

		/// <summary>
		/// Gets or sets the tooltip text of the tool.
		/// </summary>
		string Tooltip{ get; set;}
	}

	/// <summary>
	/// The check button tool state interface.
	/// </summary>
	public interface ICheckToolState : IToolState
	{
		/// <summary>
		/// Gets or sets whether a specified check button is checked.
		/// </summary>
		bool Checked{ get; set;}
	}


	/// <summary>
	/// The combo box tool state interface.
	/// </summary>
	public interface IComboBoxToolState : IToolState
	{
		/// <summary>
		/// Clear all items in combo box.
		/// </summary>
		void ClearItems();

		/// <summary>
		/// Gets the number of items in the combo box.
		/// </summary>
		int ItemCount{ get;}

		/// <summary>
		/// Gets the value of the specified item.
		/// </summary>
		/// <param name="index">The index of the item.</param>
		/// <returns>The value of the specified item.</returns>
		object GetItemValue(int index);

		/// <summary>
		/// Gets the display text of the specified item.
		/// </summary>
		/// <param name="index">The index of the item.</param>
		/// <returns>The display text of the specified item.</returns>
		string GetItemDisplayText(int index);

		/// <summary>
		/// Determines the index of the specified item, base on the item's value.
		/// </summary>
		/// <param name="value">The value to be compared with.</param>
		/// <returns>The index of the specified item.</returns>
		int IndexOf(object value);

		/// <summary>
		/// Adds a new item to the combo box.
		/// </summary>
		/// <param name="item">The value of the item.</param>
		/// <param name="displayText">The display text of the item.</param>
		void AddItem(object item, string displayText);

		/// <summary>
		/// Removes an item from the combo box.
		/// </summary>
		/// <param name="item">The item to be removed.</param>
		void Remove(object item);

		/// <summary>
		/// Removes the item at the specified index from the combo box.
		/// </summary>
		/// <param name="index"></param>
		void RemoveAt(int index);

		/// <summary>
		/// Gets or sets the index of the selected item.
		/// </summary>
		int SelectedIndex{ get; set;}

		/// <summary>
		/// Gets or sets the value of the selected item.
		/// </summary>
		object SelectedItem{ get; set;}

		/// <summary>
		/// Determines whether the combo is dropped down.
		/// </summary>
		bool IsDroppedDown{ get;}

		/// <summary>
		/// Closes the drop down of the combo.
		/// </summary>
		void CloseDropdown();

		/// <summary>
		/// Dynamically populates the items before dropdown.
		/// </summary>
		/// <param name="handler">The tool handler.</param>
		/// <param name="add">True to populate the items, false to clear the items.</param>
		void BeforeToolDropdown(IToolBeforeDropdownHandler handler, bool add);
	}

	/// <summary>
	/// The explorer bar group state interface.
	/// </summary>
	public interface IExplorerBarGroup
	{
		/// <summary>
		/// Gets or sets whether the group is expanded.
		/// </summary>
		bool Expanded{ get; set;}
	}

	/// <summary>
	/// The popup menu tool state interface.
	/// </summary>
	public interface IPopupMenuToolState : IToolState
	{
		/// <summary>
		/// Shows the popup menu manually.
		/// </summary>
		void ShowPopupMenu();

		/// <summary>
		/// Gets the number of buttons in the popup menu.
		/// </summary>
		int Count{ get;}
		
		/// <summary>
		/// Returns the index of a specified button in a popup menu.
		/// </summary>
		/// <param name="id">The id of the tool.</param>
		/// <returns>The index of the tool state.</returns>
		int IndexOf(string id);
		
		/// <summary>
		/// Gets or sets the passed in the tool state by index.
		/// </summary>
		IToolState this[int index]{ get;}
	
		/// <summary>
		/// Gets or sets the passed in the tool state by tool id.
		/// </summary>
		IToolState this[string id]{ get;}

		/// <summary>
		/// Clear all tools in the menu.
		/// </summary>
		void Clear();

		/// <summary>
		/// Adds a new tool to the menu.
		/// </summary>
		/// <param name="id">The tool id to be added.</param>
		void Add(string id);

		/// <summary>
		/// Adds a separator to the menu.
		/// </summary>
		/// <param name="index">The index to insert a separator.</param>
		void InsertSeparator(int index);

		/// <summary>
		/// Insert a new tool the the menu.
		/// </summary>
		/// <param name="id">The tool id to be inserted.</param>
		/// <param name="index">The index to insert.</param>
		void Insert(string id, int index);

		/// <summary>
		/// Remove a tool from the menu.
		/// </summary>
		/// <param name="id">The tool id to be removed.</param>
		void Remove(string id);

		/// <summary>
		/// Removes a tool at specific position.
		/// </summary>
		/// <param name="index">The tool index to be removed.</param>
		void RemoveAt(int index);

		/// <summary>
		/// Dynamically populates the items before dropdown.
		/// </summary>
		/// <param name="handler">The tool handler.</param>
		/// <param name="add">True to populate the items, false to clear the items.</param>
		void BeforeToolDropdown(IToolBeforeDropdownHandler handler, bool add);
	}

	/// <summary>
	/// The edit tool state interface.
	/// </summary>
	public interface ITextBoxToolState : IToolState
	{
		/// <summary>
		/// Gets or sets the text content of the edit.
		/// </summary>
		string Text{ get; set;}

		/// <summary>
		/// Gets or sets whether the edit is readonly.
		/// </summary>
		bool IsReadOnly{ get; set;}

		/// <summary>
		/// Gets whether the edit is in edit mode.
		/// </summary>
		bool IsInEdit{ get;}
	}
}
