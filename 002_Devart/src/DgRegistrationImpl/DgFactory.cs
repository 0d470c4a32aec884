/*
 * Builds a column's generator options and then the generator itself, both by reflection over
 * public constructors. CreateOptions finds the options type through the generator's DgOptionsType
 * attribute and tries constructor shapes in a fixed order. It then fills in the container and lets
 * a registered IDgHelper apply the general settings. CreateGenerator passes the finished options
 * to a constructor of the generator. Find matches constructors by parameter count and
 * assignability, and Invoke rethrows a constructor's own exception in place of the reflection
 * wrapper.
 */
using System;
using System.Linq;
using System.Reflection;
using Devart.Shell;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace DgRegistrationImpl
{
    /// <summary>
    /// Creates a column's generator options, of the type the generator's DgOptionsType attribute
    /// names, and the generator working by them.
    /// </summary>
    public class DgFactory : IDgFactory
    {
        /// <summary>
        /// May be null. It is then passed as null to constructors that ask for it, and no IDgHelper
        /// is looked up.
        /// </summary>
        private readonly IIocContainer container;

        public DgFactory(IIocContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Creates the options of a generator for a column. The options class is built by its
        /// (IIocContainer, DgColumn) constructor, else (DgColumn, DgSettings), else
        /// (IIocContainer) or () followed by Assign; then the provider's IDgHelper, when
        /// registered, applies the general settings.
        /// </summary>
        public IGeneratorOptions CreateOptions(Type generatorType, DgColumn column, DgSettings settings)
        {
            Type optionsType = GetOptionsType(generatorType);
            if (optionsType == null)
                throw new InvalidOperationException(string.Format("The generator {0} names no options type.", generatorType));

            IGeneratorOptions options = CreateOptionsInstance(optionsType, column, settings);
            GeneratorOptions generatorOptions = options as GeneratorOptions;
            // This fills in the container only when the constructor left it empty, so a container
            // the options set for themselves is kept.
            if (generatorOptions != null && generatorOptions.Container == null)
                generatorOptions.Container = container;

            // This step is skipped when column, settings or container is null, or when no
            // IDgHelper is registered. The options then keep only what construction gave them.
            if (column != null && settings != null && container != null && container.IsRegistered<IDgHelper>())
                container.Resolve<IDgHelper>().InitializeGeneratorOptions(options, column, settings, GeneralSettingsProperties.All);
            return options;
        }

        /// <summary>
        /// Creates a generator by its constructor that takes the options.
        /// </summary>
        public IGenerator CreateGenerator(Type generatorType, IGeneratorOptions options)
        {
            if (generatorType == null)
                throw new ArgumentNullException("generatorType");
            if (options == null)
                throw new ArgumentNullException("options");
            // A constructor that takes a base options class or IGeneratorOptions also matches,
            // because Find tests assignability, not equality.
            ConstructorInfo ctor = Find(generatorType.GetConstructors(), options.GetType());
            if (ctor == null)
                throw new InvalidOperationException(string.Format("The generator {0} cannot work by options {1}.", generatorType, options.GetType()));
            return (IGenerator)Invoke(ctor, options);
        }

        /// <summary>
        /// The options type of a generator, by its own or inherited DgOptionsType attribute.
        /// </summary>
        public static Type GetOptionsType(Type generatorType)
        {
            if (generatorType == null)
                throw new ArgumentNullException("generatorType");
            // Inherited attributes count, so a generator derived from one that names its options
            // type gets the same options type.
            DgOptionsTypeAttribute attribute = (DgOptionsTypeAttribute)generatorType
                .GetCustomAttributes(typeof(DgOptionsTypeAttribute), true).FirstOrDefault();
            return attribute != null ? attribute.OptionsType : null;
        }

        private IGeneratorOptions CreateOptionsInstance(Type optionsType, DgColumn column, DgSettings settings)
        {
            ConstructorInfo[] ctors = optionsType.GetConstructors();
            // Example: an options class with both an (IIocContainer, DgColumn) constructor and a
            // () constructor is built by the first one. Assign is then not called, because both
            // two-argument paths return at once.
            ConstructorInfo ctor = Find(ctors, typeof(IIocContainer), typeof(DgColumn));
            if (ctor != null)
                return (IGeneratorOptions)Invoke(ctor, container, column);
            ctor = Find(ctors, typeof(DgColumn), typeof(DgSettings));
            if (ctor != null)
                return (IGeneratorOptions)Invoke(ctor, column, settings);

            ctor = Find(ctors, typeof(IIocContainer));
            IGeneratorOptions options = ctor != null
                ? (IGeneratorOptions)Invoke(ctor, container)
                : (IGeneratorOptions)Invoke(Find(ctors) ?? throw new InvalidOperationException(
                    string.Format("The options {0} have no constructor the factory can use.", optionsType)));
            GeneratorOptions generatorOptions = options as GeneratorOptions;
            if (generatorOptions != null && column != null)
                generatorOptions.Assign(column, settings);
            return options;
        }

        private static ConstructorInfo Find(ConstructorInfo[] ctors, params Type[] types)
        {
            return ctors.FirstOrDefault(c =>
            {
                ParameterInfo[] parameters = c.GetParameters();
                // Find returns the first public constructor whose parameter count equals the
                // number of types and whose every parameter accepts the type at its place. An
                // empty type list matches the parameterless constructor.
                return parameters.Length == types.Length
                    && parameters.Select((p, i) => p.ParameterType.IsAssignableFrom(types[i])).All(x => x);
            });
        }

        private static object Invoke(ConstructorInfo ctor, params object[] args)
        {
            // A TargetInvocationException without an inner exception is not caught here and passes
            // out unchanged.
            try
            {
                return ctor.Invoke(args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // This rethrows the constructor's own exception with its original stack trace.
                // Throw never returns, so the bare throw below is never reached.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
