using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Devart.Shell;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// The options of populating a target with generated data: how the result is delivered and
    /// where a script goes, plus the provider's own options declared by its subclass. Options are
    /// read and written by name; the shell keeps them in its option group of <see cref="OptionsId"/>.
    /// </summary>
    [Serializable]
    public abstract class DgDataSynchronizationOptions : OptionGroup
    {
        private SynchronizeType synchronizeType;
        private string synchronizationFileName;

        protected DgDataSynchronizationOptions()
        {
            // A provider answers whether it supports a USE statement; the value is kept here.
            ChangeDefaultValue("IncludeUseDatabase", false);
            // The output page's choice, which the options page keeps as it found it.
            ChangeDefaultValue("OpenScriptInEditor", false);
        }

        /// <summary>
        /// Whether the rows go straight to the target or into a script.
        /// </summary>
        [Persistent]
        [DefaultValue(SynchronizeType.Execute)]
        public SynchronizeType SynchronizeType
        {
            get { return synchronizeType; }
            set { synchronizeType = value; }
        }

        /// <summary>
        /// The file the script is written to when the rows go into a script.
        /// </summary>
        [Persistent]
        [DefaultValue("")]
        public string SynchronizationFileName
        {
            get { return synchronizationFileName; }
            set { synchronizationFileName = value; }
        }

        /// <summary>
        /// Gives every option that declares a default value that value; options without one keep
        /// theirs.
        /// </summary>
        public virtual void SetDefaults()
        {
            foreach (string name in OptionNames.ToList())
            {
                MemberInfo member = GetType().GetMember(name, BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
                if (member == null)
                {
                    base.SetValue(name, base.GetDefaultValue(name));
                    continue;
                }
                DefaultValueAttribute attribute = member.GetCustomAttribute<DefaultValueAttribute>();
                if (attribute == null)
                    continue;
                FieldInfo field = member as FieldInfo;
                if (field != null)
                    field.SetValue(this, attribute.Value);
                else
                    ((PropertyInfo)member).SetValue(this, attribute.Value);
            }
        }

        /// <summary>
        /// The value of an option; throws ArgumentException for a name that is no option.
        /// </summary>
        public override object GetValue(string optionName)
        {
            CheckOption(optionName);
            return base.GetValue(optionName);
        }

        /// <summary>
        /// Sets an option; throws ArgumentException for a name that is no option.
        /// </summary>
        public override void SetValue(string optionName, object value)
        {
            CheckOption(optionName);
            base.SetValue(optionName, value);
        }

        /// <summary>
        /// True for the options this class keeps: its persistent members and declared values.
        /// </summary>
        public override bool IsOptionSupported(string optionName)
        {
            return OptionNames.Contains(optionName);
        }

        private void CheckOption(string optionName)
        {
            if (!OptionNames.Contains(optionName))
                throw new ArgumentException("Unknown option " + optionName, "optionName");
        }

        /// <summary>
        /// Equal when of the same class with the same delivery, script file (paths compare
        /// without case) and declared values.
        /// </summary>
        public override bool Equals(object obj)
        {
            DgDataSynchronizationOptions other = obj as DgDataSynchronizationOptions;
            if (other == null || other.GetType() != GetType())
                return false;
            return SynchronizeType == other.SynchronizeType
                && string.Equals(SynchronizationFileName ?? string.Empty, other.SynchronizationFileName ?? string.Empty, StringComparison.CurrentCultureIgnoreCase)
                && Equals(base.GetValue("IncludeUseDatabase"), other.GetBaseValue("IncludeUseDatabase"));
        }

        private object GetBaseValue(string optionName)
        {
            return base.GetValue(optionName);
        }

        public override int GetHashCode()
        {
            return SynchronizeType.GetHashCode();
        }
    }
}
