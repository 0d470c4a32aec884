// Stand-in for the studio shell's option groups (outside code): values kept by name and saved
// in options.xml under the shell's settings folder.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Devart.Shell
{
    public interface IOptionGroup
    {
        object GetValue(string name);
        T GetValue<T>(string name);
        object GetDefaultValue(string name);
        void SetValue(string name, object value);
    }

    public interface IOptionPage { }

    public interface IOptionProvider
    {
        IOptionGroup CreateOptionGroup(string id);
        IOptionPage CreateOptionPage(string id);
    }

    public interface IOptionGroupController
    {
        string GetName(object context, IOptionGroup group, string name);
        string GetDisplayText(object context, IOptionGroup group, string name);
        string GetDescription(object context, IOptionGroup group, string name);
        bool IsEnabled(object context, IOptionGroup group, string name);
        bool IsVisible(object context, IOptionGroup group, string name);
        bool HasSpecialEditor(object context, IOptionGroup group, string name);
        object GetValue(object context, IOptionGroup group, string name);
        object GetDefaultValue(object context, IOptionGroup group, string name);
        bool SetValue(object context, IOptionGroup group, string name, object value, IList<string> optionsToRefresh);
        bool Edit(object context, IOptionGroup group, string name, IList<string> optionsToRefresh);
        bool OnValueChanging(object context, IOptionGroup group, string name, object newValue, IList<string> optionsToRefresh);
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class PersistentAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class SortOrderAttribute : Attribute
    {
        public SortOrderAttribute(int order) { Order = order; }
        public int Order { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class NameAttribute : Attribute
    {
        public NameAttribute(Type resourceType, string key) { ResourceType = resourceType; Key = key; }
        public Type ResourceType { get; }
        public string Key { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class FullDescriptionAttribute : Attribute
    {
        public FullDescriptionAttribute(Type resourceType, string key) { ResourceType = resourceType; Key = key; }
        public Type ResourceType { get; }
        public string Key { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CategoryInfoAttribute : Attribute
    {
        public CategoryInfoAttribute(string category, Type resourceType, string nameKey, string descriptionKey, int imageIndex, int order)
        {
            Category = category;
        }
        public string Category { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class OptionGroupControllerAttribute : Attribute
    {
        public OptionGroupControllerAttribute(Type controllerType) { ControllerType = controllerType; }
        public Type ControllerType { get; }
    }

    public class OptionsChangedEventArgs : EventArgs
    {
        public OptionsChangedEventArgs(string optionGroupId) { OptionGroupId = optionGroupId; }
        public string OptionGroupId { get; }
    }

    public class OptionInfo
    {
        public OptionInfo(string id) { Id = id; }
        public string Id { get; }
    }

    public class OptionGroupInfo
    {
        public IOptionGroupController Controller { get; private set; }
        public IEnumerable<OptionInfo> Options { get; private set; }

        public static OptionGroupInfo FromType(Type type)
        {
            var attribute = type.GetCustomAttribute<OptionGroupControllerAttribute>();
            return new OptionGroupInfo
            {
                Controller = attribute == null ? null : (IOptionGroupController)Activator.CreateInstance(attribute.ControllerType),
                Options = OptionGroup.PersistentMembers(type).Select(m => new OptionInfo(m.Name)).ToList(),
            };
        }
    }

    /// <summary>A named group of options: its [Persistent] fields and properties, and the values
    /// declared by name through ChangeDefaultValue.</summary>
    [Serializable]
    public abstract class OptionGroup : IOptionGroup
    {
        private readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public abstract string OptionsId { get; }

        internal static IEnumerable<MemberInfo> PersistentMembers(Type type)
        {
            return type.GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => (m is FieldInfo || m is PropertyInfo) && m.IsDefined(typeof(PersistentAttribute), true))
                .OrderBy(m => m.GetCustomAttribute<SortOrderAttribute>()?.Order ?? int.MaxValue);
        }

        /// <summary>The names that are saved: persistent members and declared values.</summary>
        public IEnumerable<string> OptionNames
        {
            get { return PersistentMembers(GetType()).Select(m => m.Name).Concat(defaults.Keys).Distinct(); }
        }

        private MemberInfo Member(string name)
        {
            return GetType().GetMember(name, BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
        }

        internal Type OptionType(string name)
        {
            var member = Member(name);
            if (member is FieldInfo field) return field.FieldType;
            if (member is PropertyInfo property) return property.PropertyType;
            object value = GetValue(name);
            return value?.GetType() ?? typeof(string);
        }

        public virtual object GetValue(string name)
        {
            var member = Member(name);
            if (member is FieldInfo field) return field.GetValue(this);
            if (member is PropertyInfo property) return property.GetValue(this);
            object value;
            if (values.TryGetValue(name, out value) || defaults.TryGetValue(name, out value))
                return value;
            throw new ArgumentException("Unknown option " + name, nameof(name));
        }

        public T GetValue<T>(string name)
        {
            return (T)GetValue(name);
        }

        public virtual void SetValue(string name, object value)
        {
            var member = Member(name);
            if (member is FieldInfo field) field.SetValue(this, value);
            else if (member is PropertyInfo property) property.SetValue(this, value);
            else if (defaults.ContainsKey(name)) values[name] = value;
            else throw new ArgumentException("Unknown option " + name, nameof(name));
        }

        public virtual bool IsOptionSupported(string name)
        {
            return Member(name) != null || defaults.ContainsKey(name);
        }

        public virtual object GetDefaultValue(string name)
        {
            object value;
            if (defaults.TryGetValue(name, out value))
                return value;
            var attribute = Member(name)?.GetCustomAttribute<DefaultValueAttribute>();
            if (attribute != null)
                return attribute.Value;
            return ((OptionGroup)Activator.CreateInstance(GetType())).GetValue(name);
        }

        /// <summary>Declares an option by name, or changes its default; a value the user set stays.</summary>
        protected void ChangeDefaultValue(string name, object value)
        {
            defaults[name] = value;
        }

        public void CopyTo(IOptionGroup target)
        {
            foreach (string name in OptionNames)
                target.SetValue(name, GetValue(name));
        }
    }

    public interface IOptionsService
    {
        event EventHandler<OptionsChangedEventArgs> OptionsChanged;
        object GetValue(string groupId, string optionName);
        OptionGroup GetOptionGroup(string id);
        IOptionGroup StartEditGroup(string id);
        void FinishEditGroup(string id, bool save);
    }

    internal sealed class OptionsService : IOptionsService
    {
        private readonly Dictionary<string, OptionGroup> groups = new Dictionary<string, OptionGroup>(StringComparer.OrdinalIgnoreCase);
        internal readonly List<IOptionProvider> Providers = new List<IOptionProvider>();

        private static string FilePath { get { return Path.Combine(ServiceManager.SettingsFolder, "options.xml"); } }

        public event EventHandler<OptionsChangedEventArgs> OptionsChanged;

        internal void Add(OptionGroup group)
        {
            Load(group);
            groups[group.OptionsId] = group;
        }

        public object GetValue(string groupId, string optionName)
        {
            return GetOptionGroup(groupId).GetValue(optionName);
        }

        public OptionGroup GetOptionGroup(string id)
        {
            OptionGroup group;
            if (!groups.TryGetValue(id, out group))
            {
                foreach (var provider in Providers)
                {
                    try { group = provider.CreateOptionGroup(id) as OptionGroup; }
                    catch (NotSupportedException) { }
                    if (group != null) break;
                }
                if (group == null)
                    throw new ArgumentException("Unknown option group " + id, nameof(id));
                Add(group);
            }
            return group;
        }

        public IOptionGroup StartEditGroup(string id)
        {
            return GetOptionGroup(id);
        }

        public void FinishEditGroup(string id, bool save)
        {
            if (!save)
                return;
            Save(GetOptionGroup(id));
            OptionsChanged?.Invoke(this, new OptionsChangedEventArgs(id));
        }

        private static XDocument Read()
        {
            return File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("Options"));
        }

        private static void Load(OptionGroup group)
        {
            var element = Read().Root.Elements("Group").FirstOrDefault(g => (string)g.Attribute("Id") == group.OptionsId);
            if (element == null)
                return;
            foreach (var option in element.Elements("Option"))
            {
                string name = (string)option.Attribute("Name");
                if (!group.IsOptionSupported(name))
                    continue;
                var converter = TypeDescriptor.GetConverter(group.OptionType(name));
                group.SetValue(name, option.IsEmpty ? null : converter.ConvertFromInvariantString(option.Value));
            }
        }

        private static void Save(OptionGroup group)
        {
            var document = Read();
            document.Root.Elements("Group").Where(g => (string)g.Attribute("Id") == group.OptionsId).Remove();
            document.Root.Add(new XElement("Group", new XAttribute("Id", group.OptionsId),
                group.OptionNames.Select(name =>
                {
                    object value = group.GetValue(name);
                    var option = new XElement("Option", new XAttribute("Name", name));
                    if (value != null)
                        option.Value = TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
                    return option;
                })));
            Directory.CreateDirectory(ServiceManager.SettingsFolder);
            document.Save(FilePath);
        }
    }
}

namespace Devart.SytaTor.Studio
{
    /// <summary>The shell's own options ("Shell").</summary>
    public class SytaTorShellOptionGroup : Devart.Shell.OptionGroup
    {
        public SytaTorShellOptionGroup()
        {
            ChangeDefaultValue("MruItemsCount", 10);
            ChangeDefaultValue("CheckUpdatesOnStartup", false);
            ChangeDefaultValue("DbSelectorEnabled", true);
        }

        public override string OptionsId { get { return "Shell"; } }
    }
}
