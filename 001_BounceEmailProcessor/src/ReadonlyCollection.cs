/*
 * Wraps an ArrayList so that outside code can read, count, search and enumerate items, while only
 * this assembly can add them. No method removes items.
 */
using System;
using System.Collections;

namespace BounceEmailProcessor
{
    [Serializable]
    public class ReadonlyCollection<TValue> : ICollection
    {
        private readonly ArrayList _list;

        public ReadonlyCollection()
        {
            _list = new ArrayList();
        }

        /// <summary>
        /// Being internal is what keeps outside callers from adding items, even though the list
        /// behind it can still grow.
        /// </summary>
        internal void Add(TValue value)
        {
            _list.Add(value);
        }

        public void CopyTo(TValue[] array, int index)
        {
            _list.CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>
        /// Compares items with their Equals method and returns -1 when the value is absent.
        /// </summary>
        public int IndexOf(TValue value)
        {
            return _list.IndexOf(value);
        }

        void ICollection.CopyTo(Array array, int index)
        {
           _list.CopyTo(array, index);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
           return _list.GetEnumerator();
        }

        #region Properties

        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reports true to outside callers, while Add inside the assembly still grows the list.
        /// IsFixedSize stays false because Count can change.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Read-only indexer. An index outside 0 to Count-1 throws ArgumentOutOfRangeException from
        /// ArrayList.
        /// </summary>
        public TValue this[int index]
        {
            get
            {
                return (TValue)_list[index];
            }
        }

        public object SyncRoot
        {
            get
            {
                return _list.SyncRoot;
            }
        }

        #endregion

    }
}
