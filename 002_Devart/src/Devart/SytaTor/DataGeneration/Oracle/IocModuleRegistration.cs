/*
 * Maps the Oracle data generation implementations into the IoC container builder, each call
 * pairing an implementation (first type argument) with the service type it is resolved as
 * (second). Registration covers the registrator, document and value converters, column type
 * helper, helpers, synchronization options and strategies, wizards, option view models and the row
 * indices cache. The first seven pairs go through RegisterSingletone and the rest through
 * Register. Module.Attach later resolves IDgRegistrator and IDgHelper from the container filled
 * here.
 */
using Devart.SytaTor.Compare;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.Shell;
using ColumnTypeImpls;
using DataGenerationUi;
using DgRegistrationImpl;
using DocumentConversion;
using OracleConnectionWizards;
using OracleDataGenHelpers;
using OracleDataPopulationWizards;
using OraclePreviewConversion;
using OracleValueConversion;
using SynchronizationDecorators;
using SynchronizationProxies;
using WeightedListGeneration;

namespace Devart.SytaTor.DataGeneration.Oracle
{
	public class IocModuleRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			// OracleDataGenHelper's constructor casts the resolved IDgRegistrator to
			// DgRegistrator, so this mapping must keep DgRegistrator as the implementation or that
			// cast throws.
			builder.RegisterSingletone<DgRegistrator, IDgRegistrator>();
			builder.RegisterSingletone<DgDocumentConverter, IDgDocumentConverter>();
			builder.RegisterSingletone<DgColumnTypeHelper, IDgColumnTypeHelper>();
			builder.RegisterSingletone<DgFactory, IDgFactory>();
			builder.RegisterSingletone<OracleDatabaseValueConverter, IDgDatabaseValueConverter>();
			builder.RegisterSingletone<IntervalPreviewValueConverter, IDgPreviewValueConverter>();
			builder.RegisterSingletone<DataGeneratorUiHelper, IDgUiHelper>();
			// This is the IDgHelper that Module.Attach resolves to find the custom generators
			// directory.
			builder.Register<OracleDataGenHelper, IDgHelper>();
			builder.Register<Options.OracleDataSynchronizationOptions, DgDataSynchronizationOptions>();
			builder.Register<SynchronizationStrategyProxy, IDataDirectSynchronizationStrategy>();
			builder.Register<TerminatedDeleteStrategy, DataSynchronizationStrategyDecorator>();
			builder.Register<Generators.Common.OracleCacheDataSource, GeneralGenerator.CacheDataSource>();

			builder.Register<OracleConnectionWizard, DataGeneration.Views.PropertiesWizard>();
			builder.Register<OracleOptionsWizard, DataGeneration.Views.DataPopulationWizard>();
			builder.Register<WeightedListValueOptionsViewModel, DataGeneration.Views.WeightedListOptionsViewModel>();
			builder.Register<Views.YMIntervalGeneratorViewModel, Views.IYMIntervalGeneratorViewModel>();
			builder.Register<Options.OracleWeightedListGeneratorSingleValuesOptions, Devart.SytaTor.DataGeneration.Options.WeightedListGeneratorSingleValuesOptions>();

			builder.Register<OracleRowIndicesCache, IRowIndicesCache>();
		}

		public object OracleDataSynchronizationOptions { get; set; }
	}
}
