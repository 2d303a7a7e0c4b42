/*
 * Holds a record's id, count, total and title behind read-only getters, plus an initially empty
 * dictionary of key/value entries keyed by int.
 */
using A;
using System.Collections.Generic;

namespace A
{
    public sealed class RecordInfo : ModelData
    {
        private int id;
        private int count;
        private int total;
        private string title;
        private Dictionary<int, RecordInfo.Entry> entries = new Dictionary<int, RecordInfo.Entry>();

        public int Id
        {
            get { return id; }
        }

        public int Count
        {
            get { return count; }
        }

        public int Total
        {
            get { return total; }
        }

        public string Title
        {
            get { return title; }
        }

        /// <summary>
        /// A bare int key and int value pair.
        /// </summary>
        public sealed class Entry
        {
            public int key;
            public int value;
        }
    } // end of class RecordInfo

} // end of namespace A
