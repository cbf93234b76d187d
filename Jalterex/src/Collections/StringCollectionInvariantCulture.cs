/*
 * Wraps a StringCollection so that searching and removal compare strings with the invariant
 * culture, and ignore case when the instance is built with true. Storage, indexing, adding,
 * inserting, copying and enumeration pass straight through to the inner collection. Contains,
 * IndexOf and Remove scan the items with the chosen StringComparer. The non-generic IList and
 * ICollection members cast their object arguments to string or string[] and call the typed
 * members.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;

namespace Jalterex.Collections
{
	public class StringCollectionInvariantCulture : IList
	{
		public StringCollectionInvariantCulture()
			: this(false)
		{ }

		private bool _ignoreCase = false;
		private StringCollection _collection = new StringCollection();
		/// <summary>
		/// Chosen once in the constructor and never changed; the parameterless constructor chains
		/// with false, so it compares case-sensitively.
		/// </summary>
		private StringComparer _comparer = null;

		public StringCollectionInvariantCulture(bool ignoreCase)
		{
			_ignoreCase = ignoreCase;
			_comparer = _ignoreCase ? StringComparer.InvariantCultureIgnoreCase : StringComparer.InvariantCulture;
		}

		#region ICollection Members

		public int Count
		{
			get
			{
				return _collection.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return _collection.IsReadOnly;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return _collection.IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return _collection.SyncRoot;
			}
		}

		public string this[int index]
		{
			get
			{
				return _collection[index];
			}
			set
			{
				_collection[index] = value;
			}
		}

		public int Add(string value)
		{
			return _collection.Add(value);
		}

		public void AddRange(string[] value)
		{
			_collection.AddRange(value);
		}

		public void Clear()
		{
			_collection.Clear();
		}

		/// <summary>
		/// Linear scan with _comparer rather than the inner collection's own Contains, so with
		/// ignoreCase true a stored "ABC" matches "abc". StringComparer handles null, so a null
		/// value matches a stored null.
		/// </summary>
		public bool Contains(string value)
		{
			foreach (string str in _collection)
			{
				if (_comparer.Compare(value, str) == 0)
					return true;
			}
			return false;
		}

		public void CopyTo(string[] array, int index)
		{
			_collection.CopyTo(array, index);
		}

		/// <summary>
		/// Returns the typed StringEnumerator so a foreach over this class yields strings without a
		/// cast.
		/// </summary>
		public StringEnumerator GetEnumerator()
		{
			return _collection.GetEnumerator();
		}

		/// <summary>
		/// Returns the position of the first item that compares equal, or -1 when none does; the
		/// break stops the scan at the first match.
		/// </summary>
		public int IndexOf(string value)
		{
			int index = -1;

			for (int i = 0; i < _collection.Count; i++)
			{
				if (_comparer.Compare(value, _collection[i]) == 0)
				{
					index = i;
					break;
				}
			}

			return index;
		}

		public void Insert(int index, string value)
		{
			_collection.Insert(index, value);
		}

		/// <summary>
		/// Removes the first match by _comparer, as IndexOf finds it.
		/// </summary>
		public void Remove(string value)
		{
			int index = IndexOf(value);
			// A value with no match leaves the collection unchanged and raises no error.
			if (index >= 0)
				_collection.RemoveAt(index);
		}

		public void RemoveAt(int index)
		{
			_collection.RemoveAt(index);
		}

		#endregion

		#region IList Members

		/// <summary>
		/// The cast throws InvalidCastException for any non-string value; null passes through as a
		/// null string.
		/// </summary>
		int IList.Add(object value)
		{
			return Add((string)value);
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains(object value)
		{
			return Contains((string)value);
		}

		int IList.IndexOf(object value)
		{
			return IndexOf((string)value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (string)value);
		}

		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return this.IsReadOnly;
			}
		}

		void IList.Remove(object value)
		{
			Remove((string)value);
		}

		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (string)value;
			}
		}

		#endregion

		#region ICollection Members

		/// <summary>
		/// Only a string[] is accepted; any other array type fails the cast with
		/// InvalidCastException.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			CopyTo((string[])array, index);
		}

		int ICollection.Count
		{
			get
			{
				return Count;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return IsSynchronized;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return SyncRoot;
			}
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable)_collection).GetEnumerator();
		}

		#endregion
	}
}
