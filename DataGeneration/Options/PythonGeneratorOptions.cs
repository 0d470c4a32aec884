using System;
using System.Collections.Generic;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Validate;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Options of values computed by a Python script, run once for each value. A script of one
    /// expression gives its value; a longer script gives what it assigns to <c>result</c>. The
    /// script sees <c>index</c>, the number of values made before (from 0), and <c>random</c>,
    /// a random source seeded like the other generators (randint, random).
    /// </summary>
    [Serializable]
    public class PythonGeneratorOptions : CommonGeneratorOptions
    {
        private string script = "index + 1";

        public PythonGeneratorOptions()
        {
        }

        public PythonGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        public string Script
        {
            get { return script; }
            set { script = value; }
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            string error;
            if (string.IsNullOrWhiteSpace(script))
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationScriptEmpty));
            else if (!PythonScript.TryCompile(script, out error))
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationScriptSyntax, error)));
            return summaries;
        }
    }
}
