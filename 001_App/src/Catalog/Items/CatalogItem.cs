using Devart.Shell.Interfaces;

namespace Catalog.Items
{
    class CatalogItem
    {
        private string name;
        private string category;
        private string description;
        /// <summary>
        /// Stored as given, with no range check; zero and negative values are kept.
        /// </summary>
        private int priority;
        private object tag;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CatalogItem(string name, string category, int priority)
        {
            this.name = name;
            this.category = category;
            // Defaults to empty rather than null, so items built without a description return ""
            // from GetDescription; an explicit null passed to the longer constructors still
            // overrides this.
            description = string.Empty;
            this.priority = priority;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CatalogItem(string name, string category, string description, int priority)
            :
            this(name, category, priority)
        {
            this.description = description;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CatalogItem(string name, string category, string description, int priority, object tag)
            :
            this(name, category, description, priority)
        {
            this.tag = tag;
        }

        public string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return name; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetCategory()
        {
            return category;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetDescription()
        {
            return description;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetPriority()
        {
            return priority;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object GetTag()
        {
            return tag;
        }

        /// <summary>
        /// The tag is the only field that changes after construction; name, category, description
        /// and priority stay fixed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetTag(object value)
        {
            tag = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return name;
        }
    }
}
