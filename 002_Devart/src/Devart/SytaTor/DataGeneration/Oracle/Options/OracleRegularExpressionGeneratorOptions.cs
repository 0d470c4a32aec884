/*
 * Oracle regular-expression options: Assign turns off empty strings after the base assignment, and
 * GetDefaultExpression picks a default pattern by matching the column type's name against fixed
 * Oracle type names. Names that match none of them, and a null name, fall through to the base
 * implementation.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.SytaTor.DataGeneration.Options;
    using System;

    [Serializable]
    public class OracleRegularExpressionGeneratorOptions : RegularExpressionGeneratorOptions
    {
        public OracleRegularExpressionGeneratorOptions()
        {
        }

        public OracleRegularExpressionGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
        }

        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            base.IsEmptyStringSupported = false;
        }

        protected override string GetDefaultExpression(DgColumnType dbColumnType)
        {
            string typeName = dbColumnType.Name;
            // A null type name skips every comparison and goes straight to the base default at the
            // end.
            if (typeName != null)
            {
                // BINARY_DOUBLE and BINARY_FLOAT share the numeric pattern in the else branch
                // below, which allows an optional exponent.
                if (!(typeName == "BINARY_DOUBLE") && !(typeName == "BINARY_FLOAT"))
                {
                    if (typeName == "INTERVAL DAY TO SECOND")
                    {
                        return @"-?(0\D|1\D|2[0-8]).((\b\d)|(2[0-3])):[0-5]\d:[0-5]\d((.\d{1,3})?)";
                    }
                    if (typeName == "INTERVAL YEAR TO MONTH")
                    {
                        return @"[+-]\d\d-(\d|1[0-1])";
                    }
                    // All three timestamp variants, with or without time zone, share one date-time
                    // pattern.
                    if (((typeName == "TIMESTAMP") || (typeName == "TIMESTAMP WITH TIME ZONE")) || (typeName == "TIMESTAMP WITH LOCAL TIME ZONE"))
                    {
                        return @"(19|20)\d\d-(\D|1[0-2])-(0\D|1\D|2[0-8]) ((\b\d)|(2[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)";
                    }
                    // Character and large-object text types, including CLOB, NCLOB and LONG, share
                    // one pattern.
                    if (((((((typeName == "CLOB") || (typeName == "NCLOB")) || ((typeName == "LONG") || (typeName == "VARCHAR"))) || (typeName == "VARCHAR2")) || (typeName == "CHAR")) || (typeName == "NCHAR")) || (typeName == "NVARCHAR2"))
                    {
                        return @"[0-9A-Z]+";
                    }
                    if (typeName == "XMLTYPE")
                    {
                        return @"(<string>\w{,10}</string>){1,5}";
                    }
                    if (((typeName == "DECIMAL") || (typeName == "NUMBER")) || (typeName == "FLOAT"))
                    {
                        return @"-?\D\d{,2}(.\D)?";
                    }
                    if (typeName == "INTEGER")
                    {
                        return @"-?\D\d*";
                    }
                    // DATE returns its date-only pattern from the else branch; RAW, LONG RAW and
                    // BLOB return the same pattern, and any other name drops out to the base call.
                    if (typeName != "DATE")
                    {
                        if ((typeName == "RAW") || (typeName == "LONG RAW"))
                        {
                            return @"(\h{2})+";
                        }
                        if (typeName == "BLOB")
                        {
                            return @"(\h{2})+";
                        }
                    }
                    else
                    {
                        return @"(19|20)\d\d-(\D|1[0-2])-(0\D|1\D|2[0-8])";
                    }
                }
                else
                {
                    return @"[-]?\d{,5}.?\d{1,2}(E[-+]?[0-3]\d)?";
                }
            }
            return base.GetDefaultExpression(dbColumnType);
        }
    }
}
