/*
 * Hooks Oracle data generation into the shell. Attach registers generators from this assembly and
 * then from the custom generators directory. As an option provider it creates only the
 * synchronization option group and no option pages.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Interfaces;

using Devart.SytaTor.Oracle;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Oracle
{
	[Guid("7A955188-F30D-45D4-AF12-603D2F65CA6F")]
	public class Module : DgModule, IOptionProvider
	{
		public Module() : base (Constants.OracleProviderId)
		{
		}

		public override void Attach()
		{
			base.Attach();

			IIocContainer container = ServiceManager.GetContainer(Provider);
			IDgRegistrator registrator = container.Resolve<IDgRegistrator>();
			// Generators from the executing assembly are registered first, then those found in the
			// directory that OracleDataGenHelper reads from the registry.
			registrator.Register(Assembly.GetExecutingAssembly());
			
			var helper = container.Resolve<IDgHelper>();
			registrator.Register(helper.GetCustomGeneratorsDirectory());
		}

		#region IOptionProvider Members

		public IOptionGroup CreateOptionGroup(string id)
		{
			// The id is compared ignoring case, so "oracledatagenerationsync" also matches; any
			// other id throws NotSupportedException.
			if (string.Compare(id, "OracleDataGenerationSync",
				StringComparison.OrdinalIgnoreCase) == 0)
			{
				return new Options.OracleDataSynchronizationOptions();
			}
			else
			{
				throw new System.NotSupportedException();
			}
		}

		public IOptionPage CreateOptionPage(string id)
		{
			throw new System.NotSupportedException();
		}

		#endregion		
	}
}
