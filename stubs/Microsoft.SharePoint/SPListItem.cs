// Stand-in for SharePoint's list items (SPListItemCollection, SPListItem): SharePoint can't be had here.
namespace Microsoft.SharePoint
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Items of a list, as they stood when they were asked for
    /// </summary>
    public class SPListItemCollection : IEnumerable
    {
        private readonly List<SPListItem> items;

        internal SPListItemCollection(IEnumerable<SPListItem> items)
        {
            this.items = items.ToList();
        }

        public int Count
        {
            get { return this.items.Count; }
        }

        public SPListItem this[int index]
        {
            get { return this.items[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    /// <summary>
    /// An item of a list: its values by the fields' internal names
    /// </summary>
    public class SPListItem
    {
        private readonly SPList list;

        private readonly Dictionary<string, object> values;

        internal SPListItem(SPList list, int id, Dictionary<string, object> values)
        {
            this.list = list;
            this.ID = id;
            this.values = values;
        }

        public int ID { get; private set; }

        /// <summary>
        /// The item's address in its site; a library item's is its file's
        /// </summary>
        public string Url
        {
            get { return this.list.Url + "/" + (this.FileName ?? this.ID + "_.000"); }
        }

        /// <summary>
        /// The name of a library item's file
        /// </summary>
        internal string FileName { get; set; }

        /// <summary>
        /// The content of a library item's file
        /// </summary>
        internal byte[] Content { get; set; }

        /// <summary>
        /// The value of a field named by its internal or display name; null where the item has none
        /// </summary>
        public object this[string fieldName]
        {
            get
            {
                object value;
                return this.values.TryGetValue(this.list.Fields.GetField(fieldName).StaticName, out value) ? value : null;
            }

            set
            {
                this.values[this.list.Fields.GetField(fieldName).StaticName] = value;
            }
        }

        /// <summary>
        /// Saves the item: a new item joins its list and gets its ID; the others hold their values already
        /// </summary>
        public void Update()
        {
            if (this.ID == 0)
            {
                this.ID = this.list.Add(this);
            }
        }

        public void Delete()
        {
            this.list.Remove(this);
        }
    }
}
