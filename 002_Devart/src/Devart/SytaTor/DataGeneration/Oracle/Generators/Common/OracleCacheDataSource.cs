/*
 * Tells the base cache data source which types are provider-specific for Oracle: the Devart Oracle
 * timestamp, day-second interval, year-month interval, number and date structures. Every other
 * type returns false.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Generators.Common {
    using System;
    using Devart.SytaTor.DataGeneration.GeneralGenerator;
    using Devart.SytaTor.DataGeneration.Interfaces;
    using Devart.Data.Oracle;

    public class OracleCacheDataSource : CacheDataSource {
        public OracleCacheDataSource() {
        }

        protected override bool IsProviderSpecificType(Type type) {
            return type == typeof(OracleTimeStamp) ||
                type == typeof(OracleIntervalDS) ||
                type == typeof(OracleIntervalYM) ||
                type == typeof(OracleNumber) ||
                type == typeof(OracleDate);
        }
    }
}
