/*
 * Oracle variant of the files-folder generator options: assigning a column turns off empty
 * strings, and the allowed string length is the column's declared length capped at 9999.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.SytaTor.DataGeneration.Interfaces;
    using Devart.SytaTor.DataGeneration.Options;
    using Devart.Shell;
    using System;

    [Serializable]
    public class OracleFilesFolderGeneratorOptions : FilesFolderGeneratorOptions
    {
        public OracleFilesFolderGeneratorOptions()
        {
        }

        public OracleFilesFolderGeneratorOptions(IIocContainer container, DgColumn column) : base(container, column)
        {
        }

        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            // Set after base.Assign, so this value is the one left in place whatever the base call
            // assigned.
            base.IsEmptyStringSupported = false;
        }

        protected override int GetMaxStringAllowedLenght(DgColumn column)
        {
            // A missing column or a blob type gets the 9999 cap; otherwise a declared length of
            // 4000 stays 4000 and 20000 becomes 9999.
            if (column == null)
            {
                return 9999;
            }
            if ((base.Container != null) && base.Container.Resolve<IDgColumnTypeHelper>().IsBlob(column.DataType))
            {
                return 9999;
            }
            if (9999 < column.DataType.Length)
            {
                return 9999;
            }
            return column.DataType.Length;
        }
    }
}
