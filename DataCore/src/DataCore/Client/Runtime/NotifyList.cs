/*
 * Wraps a List<T> behind IList<T> and raises the Changed event after each call that alters it:
 * Insert, RemoveAt, the indexer setter, Add, Clear and Remove. Reads, lookups and CopyTo pass
 * straight to the inner list without raising the event. Enumeration goes through
 * NotifyListEnumerator. It walks the same inner list by index, so it sees changes made while
 * iterating instead of throwing on them.
 */
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;

namespace DataCore.Client.Runtime
{
	public delegate void ChangedEventHandler(object sender, System.EventArgs e);

	public class NotifyList<T> : IList<T>
	{
		/// <summary>
		/// Backing store that every member delegates to. The enumerator is handed this same list
		/// reference.
		/// </summary>
		List<T> _objs = new List<T>();

		private ChangedEventHandler changed;

		/// <summary>
		/// Add and remove are synchronized on this instance, so concurrent subscribers do not
		/// overwrite each other's handlers.
		/// </summary>
		public event ChangedEventHandler Changed
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { changed += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { changed -= value; }
		}

		protected virtual void OnChanged(System.EventArgs e) 
		{
			// Copying to a local first means a handler removed on another thread after the null
			// check cannot leave a null delegate to invoke.
			ChangedEventHandler handler = changed;
			if (handler != null) handler(this, e);
		}

		#region IList<T> Members

		public int IndexOf(T item)
		{
			int i = _objs.IndexOf(item);
			return i;
		}

		public void Insert(int index, T item)
		{
			_objs.Insert(index, item);
			OnChanged(System.EventArgs.Empty);
		}

		public void RemoveAt(int index)
		{
			_objs.RemoveAt(index);
			OnChanged(System.EventArgs.Empty);
		}

		public T this[int index]
		{
			get
			{
				return _objs[index];
			}
			set
			{
				_objs[index] = value;
				OnChanged(System.EventArgs.Empty);
			}
		}

		#endregion

		#region ICollection<T> Members

		public int Count
		{
			get { return _objs.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public void Add(T item)
		{
			_objs.Add(item);
			OnChanged(System.EventArgs.Empty);
		}

		public void Clear()
		{
			_objs.Clear();
			OnChanged(System.EventArgs.Empty);
		}

		public bool Contains(T item)
		{
			return _objs.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			_objs.CopyTo(array, arrayIndex);
		}

		public bool Remove(T item)
		{			
			// Changed is raised even when the item was not found and r is false.
			bool r = _objs.Remove(item);
			OnChanged(System.EventArgs.Empty);
			return r;
		}

		#endregion

		#region IEnumerable<T> Members

		public IEnumerator<T> GetEnumerator()
		{
			return new NotifyListEnumerator<T>(_objs);
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}


	public class NotifyListEnumerator<T> : IEnumerator<T>
	{
		private List<T> _objs;
		/// <summary>
		/// Starts before the first element, so MoveNext must run once before Current is valid.
		/// </summary>
		private int position = -1;

		public NotifyListEnumerator(List<T> list)
		{
			_objs = list;
		}

		#region IEnumerator<T> Members

		public T Current
		{
			get
			{
				try
				{
					// Index -1 before the first MoveNext, or Count after the last one, makes the
					// list indexer throw. That is turned into the InvalidOperationException that
					// IEnumerator callers expect.
					return _objs[position];
				}
				catch (System.ArgumentOutOfRangeException)
				{
					throw new System.InvalidOperationException();
				}
			}
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion

		#region IEnumerator Members

		public bool MoveNext()
		{
			position++;
			// Count is read on every step, so items added during enumeration are visited too.
			return (position < _objs.Count);
		}

		public void Reset()
		{ position = -1; }

		object IEnumerator.Current
		{
			get { try
				{
					return _objs[position];
				}
				catch (System.ArgumentOutOfRangeException)
				{
					throw new System.InvalidOperationException();
				}
			}
		}

		#endregion
	}
}
