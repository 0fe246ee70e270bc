// Stand-in for SharePoint's lists and views (SPListCollection, SPList, SPView): SharePoint can't be had here.
// A list holds its fields, views and items in memory, as the site file gives them, and a library its files.
namespace Microsoft.SharePoint
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// The permissions that a user may have on a list
    /// </summary>
    public enum SPBasePermissions
    {
        ViewListItems
    }

    /// <summary>
    /// The lists of a site
    /// </summary>
    public class SPListCollection : IEnumerable<SPList>
    {
        private readonly List<SPList> lists;

        internal SPListCollection(IEnumerable<SPList> lists)
        {
            this.lists = lists.ToList();
        }

        public SPList this[Guid id]
        {
            get
            {
                SPList list = this.lists.FirstOrDefault(l => l.ID == id);
                if (list == null)
                {
                    throw new ArgumentException("No list has the ID " + id);
                }

                return list;
            }
        }

        public IEnumerator<SPList> GetEnumerator()
        {
            return this.lists.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// A list with its fields, views and items
    /// </summary>
    public class SPList
    {
        private readonly List<SPListItem> items = new List<SPListItem>();

        /// <summary>
        /// IDs of the users who may view the list; null when everyone may
        /// </summary>
        private int[] viewers;

        private int lastId;

        public Guid ID { get; private set; }

        public string Title { get; private set; }

        public SPFieldCollection Fields { get; private set; }

        public SPViewCollection Views { get; private set; }

        /// <summary>
        /// The list's address in its site, as "Lists/Name" or a library's "Name"
        /// </summary>
        internal string Url { get; private set; }

        public bool DoesUserHavePermissions(SPUser user, SPBasePermissions permissions)
        {
            return this.viewers == null || this.viewers.Contains(user.ID);
        }

        public SPView GetView(Guid id)
        {
            SPView view = this.Views.FirstOrDefault(v => v.ID == id);
            if (view == null)
            {
                throw new ArgumentException("No view has the ID " + id);
            }

            return view;
        }

        /// <summary>
        /// The items that a view shows: all of them, as the stand-in's views neither filter nor page
        /// </summary>
        public SPListItemCollection GetItems(SPView view)
        {
            return new SPListItemCollection(this.items);
        }

        /// <summary>
        /// The items that a CAML query's Where/Eq matches; all of them where it has none
        /// </summary>
        public SPListItemCollection GetItems(SPQuery query)
        {
            XElement eq = XElement.Parse("<Query>" + query.Query + "</Query>").Descendants("Eq").FirstOrDefault();
            if (eq == null)
            {
                return new SPListItemCollection(this.items);
            }

            string field = (string)eq.Element("FieldRef").Attribute("Name");
            string value = (string)eq.Element("Value");
            return new SPListItemCollection(this.items.Where(i => i[field]?.ToString() == value));
        }

        /// <summary>
        /// All the items, with the values of all the fields
        /// </summary>
        public SPListItemCollection GetItems(params string[] fields)
        {
            return new SPListItemCollection(this.items);
        }

        public SPListItem GetItemById(int id)
        {
            SPListItem item = this.items.FirstOrDefault(i => i.ID == id);
            if (item == null)
            {
                throw new ArgumentException("The list has no item with the ID " + id);
            }

            return item;
        }

        /// <summary>
        /// A new item, which joins the list when it is updated
        /// </summary>
        public SPListItem AddItem()
        {
            return new SPListItem(this, 0, new Dictionary<string, object>());
        }

        internal int Add(SPListItem item)
        {
            this.items.Add(item);
            return ++this.lastId;
        }

        internal void Remove(SPListItem item)
        {
            this.items.Remove(item);
        }

        internal SPListItem FindFile(string name)
        {
            return this.items.FirstOrDefault(i => string.Equals(i.FileName, name, StringComparison.OrdinalIgnoreCase));
        }

        internal static SPList Load(XElement element)
        {
            string viewers = (string)element.Attribute("Viewers");
            SPList list = new SPList
            {
                ID = (Guid)element.Attribute("ID"),
                Title = (string)element.Attribute("Title"),
                Url = (string)element.Attribute("Url"),
                viewers = viewers == null ? null : viewers.Split(' ').Select(int.Parse).ToArray(),
                Fields = new SPFieldCollection(element.Elements("Field").Select(f => new SPField((string)f.Attribute("Name"), (string)f.Attribute("Title"), (SPFieldType)Enum.Parse(typeof(SPFieldType), (string)f.Attribute("Type"))))),
                Views = new SPViewCollection(element.Elements("View").Select(v => new SPView((Guid)v.Attribute("ID"), (string)v.Attribute("Title"), ((string)v.Attribute("Fields")).Split(' ')))),
            };
            foreach (XElement item in element.Elements("Item"))
            {
                list.items.Add(new SPListItem(list, (int)item.Attribute("ID"), item.Attributes().Where(a => a.Name != "ID").ToDictionary(a => a.Name.LocalName, a => (object)a.Value)));
                list.lastId = Math.Max(list.lastId, (int)item.Attribute("ID"));
            }

            return list;
        }
    }

    /// <summary>
    /// A CAML query of a list's items
    /// </summary>
    public class SPQuery
    {
        public string Query { get; set; }
    }

    /// <summary>
    /// The views of a list
    /// </summary>
    public class SPViewCollection : IEnumerable<SPView>
    {
        private readonly List<SPView> views;

        internal SPViewCollection(IEnumerable<SPView> views)
        {
            this.views = views.ToList();
        }

        public int Count
        {
            get { return this.views.Count; }
        }

        public SPView this[int index]
        {
            get { return this.views[index]; }
        }

        public IEnumerator<SPView> GetEnumerator()
        {
            return this.views.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// A view of a list: which fields it shows
    /// </summary>
    public class SPView
    {
        internal SPView(Guid id, string title, IEnumerable<string> fields)
        {
            this.ID = id;
            this.Title = title;
            this.ViewFields = new SPViewFieldCollection(fields);
        }

        public Guid ID { get; private set; }

        public string Title { get; private set; }

        public SPViewFieldCollection ViewFields { get; private set; }
    }

    /// <summary>
    /// The internal names of the fields that a view shows
    /// </summary>
    public class SPViewFieldCollection : IEnumerable
    {
        private readonly List<string> names;

        internal SPViewFieldCollection(IEnumerable<string> names)
        {
            this.names = names.ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return this.names.GetEnumerator();
        }
    }
}
