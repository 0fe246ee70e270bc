// Stand-in for SharePoint's fields (SPFieldCollection, SPField, SPFieldType, SPFieldLookupValue): SharePoint can't be had here.
namespace Microsoft.SharePoint
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The kinds of field that the site file uses, by SharePoint's names
    /// </summary>
    public enum SPFieldType
    {
        Text,
        Note,
        Number,
        DateTime,
        Choice,
        Boolean,
        Lookup,
        User
    }

    /// <summary>
    /// The fields of a list
    /// </summary>
    public class SPFieldCollection
    {
        private readonly List<SPField> fields;

        internal SPFieldCollection(IEnumerable<SPField> fields)
        {
            this.fields = fields.ToList();
        }

        /// <summary>
        /// The field by its display name
        /// </summary>
        public SPField this[string displayName]
        {
            get { return this.Find(f => f.Title == displayName, displayName); }
        }

        /// <summary>
        /// The field by its display name or its internal name
        /// </summary>
        public SPField GetField(string name)
        {
            return this.Find(f => f.Title == name || f.StaticName == name, name);
        }

        public SPField GetFieldByInternalName(string name)
        {
            return this.Find(f => f.StaticName == name, name);
        }

        private SPField Find(Func<SPField, bool> match, string name)
        {
            SPField field = this.fields.FirstOrDefault(match);
            if (field == null)
            {
                throw new ArgumentException("The list has no field " + name);
            }

            return field;
        }
    }

    /// <summary>
    /// A field of a list
    /// </summary>
    public class SPField
    {
        internal SPField(string staticName, string title, SPFieldType type)
        {
            this.StaticName = staticName;
            this.Title = title;
            this.Type = type;
        }

        public string StaticName { get; private set; }

        public string Title { get; private set; }

        public SPFieldType Type { get; private set; }
    }

    /// <summary>
    /// A Lookup or User value, written "id;#text"
    /// </summary>
    public class SPFieldLookupValue
    {
        public SPFieldLookupValue(string fieldValue)
        {
            int separator = fieldValue.IndexOf(";#", StringComparison.Ordinal);
            this.LookupId = separator < 0 ? 0 : int.Parse(fieldValue.Substring(0, separator));
            this.LookupValue = separator < 0 ? fieldValue : fieldValue.Substring(separator + 2);
        }

        public SPFieldLookupValue(int lookupId, string lookupValue)
        {
            this.LookupId = lookupId;
            this.LookupValue = lookupValue;
        }

        public int LookupId { get; private set; }

        public string LookupValue { get; private set; }

        public override string ToString()
        {
            return this.LookupId + ";#" + this.LookupValue;
        }
    }
}
