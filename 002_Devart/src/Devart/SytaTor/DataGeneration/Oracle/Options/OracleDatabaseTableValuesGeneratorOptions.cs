/*
 * Database-table-values options for Oracle that differ from the base in one way: empty-string
 * support is switched off whenever they are assigned to a column.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options {
    using System;
    using Devart.SytaTor.DataGeneration.Options;

    [Serializable]
    public class OracleDatabaseTableValuesGeneratorOptions : DatabaseTableValuesGeneratorOptions {
        #region .ctor

        public OracleDatabaseTableValuesGeneratorOptions() {
        }

        public OracleDatabaseTableValuesGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings) {
        }

        #endregion

        #region Methods
        public override void Assign(DgColumn column, DgSettings settings) {
            // The base assignment runs first, so whatever it sets for IsEmptyStringSupported is
            // overwritten here.
            base.Assign(column, settings);
            IsEmptyStringSupported = false;
        }
        #endregion
    }
}
