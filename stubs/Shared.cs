// Stand-in for the commercial control suite that src/ is built on (no package registry serves
// it), written from what src/ calls. It draws nothing. See shared/STANDIN.md and the README.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Shared
{
	/// <summary>
	/// The base of every keyed collection of the stand-in: items in order, found by index or by
	/// key. Enumeration runs over a copy, so a handler may change the collection meanwhile.
	/// </summary>
	public abstract class KeyedCollectionBase<T> : IEnumerable<T> where T : class
	{
		#region Member Variables
		private readonly List<T> m_items = new List<T>();
		#endregion Member Variables

		/// <summary>Gets the key of an item.</summary>
		protected abstract string GetKey(T item);

		/// <summary>Gets the number of items.</summary>
		public int Count
		{
			get { return m_items.Count; }
		}

		/// <summary>Gets the item at an index.</summary>
		public T this[int index]
		{
			get { return m_items[index]; }
		}

		/// <summary>Gets the first item with a key; a missing key throws.</summary>
		public T this[string key]
		{
			get
			{
				int index = IndexOf(key);
				if (index < 0)
					throw new KeyNotFoundException("No item has the key " + key);
				return m_items[index];
			}
		}

		/// <summary>Determines whether an item has the key.</summary>
		public bool Exists(string key)
		{
			return 0 <= IndexOf(key);
		}

		/// <summary>Gets the index of the first item with the key, or -1.</summary>
		public int IndexOf(string key)
		{
			for (int i = 0; i < m_items.Count; i++)
			{
				if (string.Equals(GetKey(m_items[i]), key, StringComparison.Ordinal))
					return i;
			}
			return -1;
		}

		/// <summary>Inserts an item; a key that is not empty must not be there yet.</summary>
		protected void InsertUnique(int index, T item)
		{
			string key = GetKey(item);
			if (!string.IsNullOrEmpty(key) && Exists(key))
				throw new ArgumentException("An item with the key " + key + " exists already.");
			m_items.Insert(index, item);
		}

		/// <summary>Inserts an item, whatever its key.</summary>
		protected void InsertItem(int index, T item)
		{
			m_items.Insert(index, item);
		}

		/// <summary>Gets the index of an item, or -1.</summary>
		protected int IndexOfItem(T item)
		{
			return m_items.IndexOf(item);
		}

		/// <summary>Removes the item at an index.</summary>
		protected void RemoveItemAt(int index)
		{
			m_items.RemoveAt(index);
		}

		#region IEnumerable Members
		public IEnumerator<T> GetEnumerator()
		{
			return new List<T>(m_items).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion IEnumerable Members
	}
}
