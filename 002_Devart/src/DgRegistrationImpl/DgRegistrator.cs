using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace DgRegistrationImpl
{
    /// <summary>
    /// Registers the generators of the module's assembly and of the custom generators folder,
    /// and tells which generators are offered for a column type. A generator is registered when
    /// it is a public, non-abstract IGenerator with DgGeneratedType attributes of its own or
    /// inherited from its base, and has no DgRegisterIgnore attribute of its own.
    /// </summary>
    public class DgRegistrator : IDgRegistrator
    {
        private readonly List<Type> generators = new List<Type>();
        // Column type names (normalized) -> generators offered for them, in registration order.
        private readonly Dictionary<string, List<Type>> generatorsByType = new Dictionary<string, List<Type>>(StringComparer.Ordinal);
        private readonly Dictionary<string, Regex> patterns = new Dictionary<string, Regex>(StringComparer.Ordinal);
        private readonly object sync = new object();

        public void Register(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // The types that did load are still registered.
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (Type type in types)
                Register(type);
        }

        /// <summary>
        /// Registers the generators of every assembly (*.dll) in the folder; a folder that is not
        /// given or does not exist registers nothing, and a file that is not an assembly is skipped.
        /// </summary>
        public void Register(string directory)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
                return;
            foreach (string file in Directory.GetFiles(directory, "*.dll").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                catch (FileLoadException)
                {
                    continue;
                }
                Register(assembly);
            }
        }

        /// <summary>
        /// Registers one generator type; returns false when the type is not a generator to register
        /// or is registered already.
        /// </summary>
        public bool Register(Type type)
        {
            if (!IsRegistrable(type))
                return false;
            lock (sync)
            {
                if (generators.Contains(type))
                    return false;
                generators.Add(type);
                foreach (string typeName in GetGeneratedTypes(type))
                {
                    List<Type> list;
                    if (!generatorsByType.TryGetValue(typeName, out list))
                        generatorsByType[typeName] = list = new List<Type>();
                    list.Add(type);
                }
            }
            return true;
        }

        /// <summary>
        /// True when some registered generator is offered for the column type.
        /// </summary>
        public bool HasRegisteredGenerators(DgColumnType columnType)
        {
            if (columnType == null)
                return false;
            lock (sync)
            {
                List<Type> list;
                return generatorsByType.TryGetValue(DgColumnType.NormalizeName(columnType.Name), out list) && list.Count > 0;
            }
        }

        /// <summary>
        /// The generators offered for a column type, the best first.
        /// </summary>
        public IList<Type> GetGenerators(DgColumnType columnType)
        {
            return GetGenerators(columnType, null, null);
        }

        /// <summary>
        /// The generators offered for a column of a table, the best first: ordered by the highest
        /// priority of their DgMatchPattern attributes that match the table and column names
        /// (a name not given matches every pattern); generators with no matching pattern come
        /// last. Equal priorities keep the registration order.
        /// </summary>
        public IList<Type> GetGenerators(DgColumnType columnType, string tableName, string columnName)
        {
            if (columnType == null)
                return new List<Type>();
            List<Type> list;
            lock (sync)
            {
                if (!generatorsByType.TryGetValue(DgColumnType.NormalizeName(columnType.Name), out list))
                    return new List<Type>();
                list = list.ToList();
            }
            return list
                .Select((type, index) => new { type, index, priority = GetPriority(type, tableName, columnName) })
                .OrderByDescending(x => x.priority)
                .ThenBy(x => x.index)
                .Select(x => x.type)
                .ToList();
        }

        /// <summary>
        /// The column type names a generator is offered for, by its own and inherited
        /// DgGeneratedType attributes, normalized.
        /// </summary>
        public static IEnumerable<string> GetGeneratedTypes(Type type)
        {
            return type.GetCustomAttributes(typeof(DgGeneratedTypeAttribute), true)
                .Cast<DgGeneratedTypeAttribute>()
                .Select(a => DgColumnType.NormalizeName(a.TypeName))
                .Where(n => n.Length > 0)
                .Distinct(StringComparer.Ordinal);
        }

        private static bool IsRegistrable(Type type)
        {
            return type != null
                && type.IsClass
                && !type.IsAbstract
                && !type.IsGenericTypeDefinition
                && (type.IsPublic || type.IsNestedPublic)
                && typeof(IGenerator).IsAssignableFrom(type)
                && !type.IsDefined(typeof(DgRegisterIgnoreAttribute), false)
                && GetGeneratedTypes(type).Any();
        }

        private int GetPriority(Type type, string tableName, string columnName)
        {
            int best = int.MinValue;
            foreach (DgMatchPatternAttribute pattern in type.GetCustomAttributes(typeof(DgMatchPatternAttribute), true))
            {
                if (pattern.Priority > best && Matches(pattern.Table, tableName) && Matches(pattern.Column, columnName))
                    best = pattern.Priority;
            }
            return best;
        }

        private bool Matches(string pattern, string name)
        {
            if (name == null || string.IsNullOrEmpty(pattern))
                return true;
            Regex regex;
            lock (sync)
            {
                if (!patterns.TryGetValue(pattern, out regex))
                    patterns[pattern] = regex = new Regex("^(?:" + pattern + ")$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            }
            return regex.IsMatch(name);
        }
    }
}
