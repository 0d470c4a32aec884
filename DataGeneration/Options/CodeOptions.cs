using System;
using System.Collections.Generic;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Validate;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Options of the generators of codes and identifiers (ISBN, IBAN, VIN...), whose form is
    /// fixed by their standard: only nulls, unique values and the seed apply.
    /// </summary>
    [Serializable]
    public class CodeGeneratorOptions : CommonGeneratorOptions
    {
        public CodeGeneratorOptions()
        {
        }

        public CodeGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        public CodeGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }
    }

    /// <summary>
    /// The kinds of payment cards.
    /// </summary>
    [Flags]
    public enum CreditCardTypes
    {
        None = 0,
        Visa = 1,
        MasterCard = 2,
        AmericanExpress = 4,
        Discover = 8,
        Jcb = 16,
        DinersClub = 32,
        All = Visa | MasterCard | AmericanExpress | Discover | Jcb | DinersClub
    }

    /// <summary>
    /// Options of card numbers and card type names: the kinds of cards to make.
    /// </summary>
    [Serializable]
    public class CreditCardGeneratorOptions : CodeGeneratorOptions
    {

        public CreditCardGeneratorOptions()
        {
        }

        public CreditCardGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        public CreditCardTypes CardTypes { get; set; } = CreditCardTypes.All;

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            if ((CardTypes & CreditCardTypes.All) == CreditCardTypes.None)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationCardTypes));
            return summaries;
        }
    }

    /// <summary>
    /// Options of birth dates: the range of ages, in whole years, of the people born on them.
    /// </summary>
    [Serializable]
    public class BirthDateGeneratorOptions : CommonGeneratorOptions
    {
        /// <summary>The highest age allowed.</summary>
        public const int MaxAllowedAge = 150;


        public BirthDateGeneratorOptions()
        {
        }

        public BirthDateGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        public int MinAge { get; set; } = 18;

        public int MaxAge { get; set; } = 65;

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            if (MinAge < 0 || MaxAge > MaxAllowedAge || MinAge > MaxAge)
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationAgeRange, MaxAllowedAge)));
            return summaries;
        }
    }
}
