/*
 * Holds a named, categorized entry with a priority, an optional description and an optional tag,
 * read back through getter methods. The constructors chain, so each overload sets the shared
 * fields first and then adds its own extra value. ToString returns the name, so the item shows by
 * name wherever it is turned into text.
 */
using Devart.Shell.Interfaces;

namespace Catalog.Items
{
    class CatalogItem
    {
        private string name;
        private string category;
        private string description;
        private int priority;
        /// <summary>
        /// Stays null unless the five-argument constructor or SetTag supplies it.
        /// </summary>
        private object tag;

        public CatalogItem(string name, string category, int priority)
        {
            this.name = name;
            this.category = category;
            description = string.Empty;
            this.priority = priority;
        }

        public CatalogItem(string name, string category, string description, int priority)
            :
            this(name, category, priority)
        {
            this.description = description;
        }

        public CatalogItem(string name, string category, string description, int priority, object tag)
            :
            this(name, category, description, priority)
        {
            this.tag = tag;
        }

        public string Name
        {
            get { return name; }
        }

        public string GetCategory()
        {
            return category;
        }

        public string GetDescription()
        {
            return description;
        }

        public int GetPriority()
        {
            return priority;
        }

        public object GetTag()
        {
            return tag;
        }

        /// <summary>
        /// The tag is the only field that can change after construction.
        /// </summary>
        public void SetTag(object value)
        {
            tag = value;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
