/*
 * Oracle lorem ipsum options: empty strings are turned off in both constructors, and non-blob
 * columns get their length capped at 1000.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.SytaTor.DataGeneration.Interfaces;
    using Devart.SytaTor.DataGeneration.Options;
    using Devart.Shell;
    using System;

    [Serializable]
    public class OracleLoremIpsumGeneratorOptions : LoremIpsumGeneratorOptions
    {
        static OracleLoremIpsumGeneratorOptions()
        {
            // These are static fields of LoremIpsumGeneratorOptions, so once this type is
            // initialized the 1000 limits apply to every instance of that class, not only the
            // Oracle one.
            LoremIpsumGeneratorOptions.suggestedLenghtWhenToBig = 1000;
            LoremIpsumGeneratorOptions.blobMaxLenght = 1000;
        }

        public OracleLoremIpsumGeneratorOptions()
        {
            base.IsEmptyStringSupported = false;
        }

        public OracleLoremIpsumGeneratorOptions(IIocContainer container, DgColumn column) : base(container, column)
        {
            base.IsEmptyStringSupported = false;
        }

        protected override int GetMaxStringAllowedLenght(DgColumn column)
        {
            // Blob columns skip the cap and use DefaultMaxAllowedLength; otherwise a base length
            // of 4000 becomes 1000.
            if ((base.Container != null) && base.Container.Resolve<IDgColumnTypeHelper>().IsBlob(column.DataType))
            {
                return DefaultMaxAllowedLength;
            }
            int maxLength = base.GetMaxStringAllowedLenght(column);
            if (maxLength > LoremIpsumGeneratorOptions.suggestedLenghtWhenToBig)
            {
                maxLength = LoremIpsumGeneratorOptions.suggestedLenghtWhenToBig;
            }
            return maxLength;
        }
    }
}
