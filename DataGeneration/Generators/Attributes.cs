using System;
using System.Reflection;

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// The name and description a generator is shown with. With a resource source, Name and
    /// Description are the names of that class's static strings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class DgInfoAttribute : Attribute
    {
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The strings class the Name and Description keys are looked up in.
        /// </summary>
        public Type ResourceSource { get; set; }

        /// <summary>
        /// True for a provider's built-in generator of a column type.
        /// </summary>
        public bool IsBaseGenerator { get; set; }

        /// <summary>
        /// The generator's name as shown to the user.
        /// </summary>
        public string GetName()
        {
            return Resolve(Name);
        }

        /// <summary>
        /// The generator's description as shown to the user.
        /// </summary>
        public string GetDescription()
        {
            return Resolve(Description);
        }

        private string Resolve(string key)
        {
            if (ResourceSource == null || string.IsNullOrEmpty(key))
                return key;
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            FieldInfo field = ResourceSource.GetField(key, flags);
            if (field != null)
                return Convert.ToString(field.GetValue(null));
            PropertyInfo property = ResourceSource.GetProperty(key, flags);
            return property != null ? Convert.ToString(property.GetValue(null, null)) : key;
        }
    }

    /// <summary>
    /// A column type (by its name, such as NUMBER) the generator is offered for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class DgGeneratedTypeAttribute : Attribute
    {
        private readonly string typeName;

        public DgGeneratedTypeAttribute(string typeName)
        {
            this.typeName = typeName;
        }

        public string TypeName
        {
            get { return typeName; }
        }
    }

    /// <summary>
    /// The options class of the generator.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class DgOptionsTypeAttribute : Attribute
    {
        private readonly Type optionsType;

        public DgOptionsTypeAttribute(Type optionsType)
        {
            this.optionsType = optionsType;
        }

        public Type OptionsType
        {
            get { return optionsType; }
        }
    }

    /// <summary>
    /// The tables and columns (regular expressions over their names) the generator suits, and
    /// how strongly: among the generators offered for a column, the highest priority comes first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class DgMatchPatternAttribute : Attribute
    {
        public DgMatchPatternAttribute()
        {
            Table = ".*";
            Column = ".*";
        }

        public string Table { get; set; }

        public string Column { get; set; }

        public int Priority { get; set; }
    }

    /// <summary>
    /// The control that edits the generator's options, and the view model it works through.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class DgOptionViewAttribute : Attribute
    {
        private readonly Type viewType;

        public DgOptionViewAttribute(Type viewType)
        {
            this.viewType = viewType;
        }

        public Type ViewType
        {
            get { return viewType; }
        }

        public Type ViewModelType { get; set; }
    }

    /// <summary>
    /// The generator (an IGenerator taking the column's generator) that makes the values shown
    /// in the preview.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class DgPreviewGeneratorAttribute : Attribute
    {
        private readonly Type previewGenerator;

        public DgPreviewGeneratorAttribute(Type previewGenerator)
        {
            this.previewGenerator = previewGenerator;
        }

        public Type PreviewGenerator
        {
            get { return previewGenerator; }
        }
    }

    /// <summary>
    /// Keeps a generator class out of the registration of its assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class DgRegisterIgnoreAttribute : Attribute
    {
    }
}
