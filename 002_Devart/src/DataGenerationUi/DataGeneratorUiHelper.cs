/*
 * Gives the data generator UI its images, captions and hints, and turns a database name value into
 * display text. Bitmaps come from the Resource class and most texts from the shared and
 * Oracle-specific resource tables. Every member is a stateless lookup, so members can be called in
 * any order.
 */
using Devart.SytaTor;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Properties;
using Devart.SytaTor.Oracle;
using Devart.Shell;

// ReSharper disable once CheckNamespace
namespace DataGenerationUi
{
	internal sealed class DataGeneratorUiHelper : IDgUiHelper
	{
		public System.Drawing.Bitmap DataGeneratorImage 
		{
			get
			{
				return Resource.data_generator;
			}
		}

		public System.Drawing.Bitmap DataGeneratorWizard 
		{
			get
			{
				return Resource.GenerateDataProperties;
			}
		}

		public System.Drawing.Bitmap DataPopulationWizard 
		{
			get
			{
				return Resource.GenerateDataSync;
			}
		}

		public string OptionsPageDescription 
		{
			get
			{
				return DataGeneratorSR.WizardPageOptionsDescription;
			}
		}

		public string DescribeDatabaseText 
		{
			get
			{
				return OracleDataGeneratorSR.ProgressTitleDescribeSchemas;
			}
		}

		public string ArrowButtonHint
		{
			get
			{
				return OracleDataGeneratorSR.ArrowButtonHint;
			}
		}

		public string TooltipProviderDatabase
		{
			get
			{
				// Wraps the glossary's schemas word in bold markup with a trailing colon, to be
				// used as the tooltip label.
				return $"<b>{GlossaryRes.Schemas}: </b>";
			}
		}

		public string SqlQueryWelcomeMessage
		{
			get
			{
				return OracleDataGeneratorSR.SqlQueryWelcomeMessage;
			}
		}

		public string GetDestinationServerName(IDataConnection connection)
		{
			return connection.Name;
		}

		public string DatabaseNameToString(DgDatabaseName databaseName)
		{
			// Casting to object makes this a plain reference check that bypasses any == operator
			// the type may define.
			if ((object) databaseName == null)
			{
				return "N/A";
			}
			if (databaseName.IsSet)
			{
				string[] names = (string[]) databaseName;
				// Only a set of exactly one entry, such as HR, is shown by its name. Two or more
				// entries, and also an empty array, give the multiple-schemas text.
				if (names.Length == 1)
				{
					return names[0];
				}
				return DataGeneratorSR.DgDatabaseNameMultipleSchemas;
			}
			return (string) databaseName;
		}

		public bool IsEmptyStringSupported 
		{
			get
			{
				return false;
			}
		}
	}
}
