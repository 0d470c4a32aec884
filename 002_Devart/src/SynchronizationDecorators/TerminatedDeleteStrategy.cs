/*
 * Wraps a data synchronization strategy and appends a semicolon to each delete statement passed to
 * ProcessDeleteStatement.
 */
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.DataGeneration;

namespace SynchronizationDecorators {
	internal class TerminatedDeleteStrategy: DataSynchronizationStrategyDecorator {

		public TerminatedDeleteStrategy(Devart.SytaTor.Compare.IDataSynchronizationStrategy parent, IEnumerable<DgTable> tables, IDmlGenerator generator)
			: base(parent, tables, generator) { }

		/// <summary>
		/// For example, "DELETE FROM T" becomes "DELETE FROM T;".
		/// </summary>
		protected override string ProcessDeleteStatement(string statement) {
			return string.Format("{0};", statement);
		}
	}
}
