using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DataGeneration.Oracle
{
    /// <summary>
    /// Fixed values of the Oracle data generation module.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The id of the Oracle database provider; the module's IoC container is kept under it.
        /// </summary>
        public static readonly Guid OracleProviderId = new Guid("5B0E3C2A-6F41-4D8E-9A77-2C1D0B8F4E63");

        /// <summary>
        /// The schemas Oracle creates for itself and its options; they are shown as system schemas.
        /// </summary>
        public static readonly IEnumerable<string> ExcludeSchemaList = new[]
        {
            "ANONYMOUS", "APEX_PUBLIC_USER", "APPQOSSYS", "AUDSYS", "CTXSYS", "DBSFWUSER", "DBSNMP",
            "DIP", "DVF", "DVSYS", "EXFSYS", "FLOWS_FILES", "GGSYS", "GSMADMIN_INTERNAL", "GSMCATUSER",
            "GSMUSER", "LBACSYS", "MDDATA", "MDSYS", "MGMT_VIEW", "OJVMSYS", "OLAPSYS", "ORACLE_OCM",
            "ORDDATA", "ORDPLUGINS", "ORDSYS", "OUTLN", "OWBSYS", "OWBSYS_AUDIT", "REMOTE_SCHEDULER_AGENT",
            "SI_INFORMTN_SCHEMA", "SPATIAL_CSW_ADMIN_USR", "SPATIAL_WFS_ADMIN_USR", "SYS", "SYS$UMF",
            "SYSBACKUP", "SYSDG", "SYSKM", "SYSMAN", "SYSRAC", "SYSTEM", "WMSYS", "XDB", "XS$NULL"
        };
    }
}
