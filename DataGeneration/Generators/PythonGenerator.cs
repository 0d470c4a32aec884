using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Randomizers;
using IronPython.Hosting;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// Values computed by the user's Python script (see <see cref="PythonGeneratorOptions"/>),
    /// run by IronPython. A script that fails raises <see cref="PythonScriptException"/>; a
    /// None result gives a null.
    /// </summary>
    [DgOptionsType(typeof(PythonGeneratorOptions))]
    [DgInfo(Name = "Python", Description = "Values computed by a Python script.")]
    public class PythonGenerator : DataGenerator<object>
    {
        private readonly PythonScript script;
        private long index;

        public PythonGenerator(IGeneratorOptions options)
            : base(options)
        {
            var pythonOptions = (PythonGeneratorOptions)options;
            script = new PythonScript(pythonOptions.Script, new PythonRandom(Random));
        }

        protected override object GenerateNextRandom(IDgContext context)
        {
            return script.Run(index++);
        }
    }

    /// <summary>
    /// A Python script compiled once and run for each value.
    /// </summary>
    public sealed class PythonScript
    {
        private const string ResultName = "result";
        private readonly CompiledCode code;
        private readonly bool isExpression;
        private readonly ScriptScope scope;

        /// <summary>
        /// Compiles the script; throws ArgumentException for a syntax error.
        /// </summary>
        public PythonScript(string text, PythonRandom random)
        {
            ScriptEngine engine = Python.CreateEngine();
            code = Compile(engine, text ?? string.Empty, out isExpression);
            scope = engine.CreateScope();
            scope.SetVariable("random", random);
        }

        /// <summary>
        /// True when the script compiles; otherwise the error.
        /// </summary>
        public static bool TryCompile(string text, out string error)
        {
            try
            {
                bool expression;
                Compile(Python.CreateEngine(), text ?? string.Empty, out expression);
                error = null;
                return true;
            }
            catch (ArgumentException e)
            {
                error = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Runs the script for the value of number <paramref name="index"/> and gives its
        /// result as a .NET value.
        /// </summary>
        public object Run(long index)
        {
            scope.SetVariable("index", index <= int.MaxValue ? (object)(int)index : index);
            scope.RemoveVariable(ResultName);
            object result;
            try
            {
                result = code.Execute(scope);
            }
            catch (Exception e)
            {
                throw new PythonScriptException(string.Format(DataGeneratorSR.PythonScriptFailed, e.Message), e);
            }
            if (!isExpression && !scope.TryGetVariable(ResultName, out result))
                throw new PythonScriptException(DataGeneratorSR.PythonScriptNoValue, null);
            return ToValue(result);
        }

        private static CompiledCode Compile(ScriptEngine engine, string text, out bool isExpression)
        {
            if (string.IsNullOrWhiteSpace(text))
                throw new ArgumentException(DataGeneratorSR.ValidationScriptEmpty);
            try
            {
                isExpression = true;
                return engine.CreateScriptSourceFromString(text.Trim(), SourceCodeKind.Expression).Compile();
            }
            catch (SyntaxErrorException)
            {
                // Not one expression: statements that assign the result.
            }
            try
            {
                isExpression = false;
                return engine.CreateScriptSourceFromString(text, SourceCodeKind.Statements).Compile();
            }
            catch (SyntaxErrorException e)
            {
                throw new ArgumentException(string.Format("{0} (line {1})", e.Message, e.Line), e);
            }
        }

        private static object ToValue(object result)
        {
            if (result == null)
                return DBNull.Value;
            if (result is BigInteger)
            {
                var big = (BigInteger)result;
                return big >= new BigInteger(decimal.MinValue) && big <= new BigInteger(decimal.MaxValue) ? (object)(decimal)big : big.ToString();
            }
            var bytes = result as IEnumerable<byte>;
            if (bytes != null && !(result is byte[]))
                return bytes.ToArray();
            return result;
        }
    }

    /// <summary>
    /// The random source a Python script sees as <c>random</c>, with the names of Python's
    /// random module, drawing from the generator's seeded randomizer.
    /// </summary>
    public sealed class PythonRandom
    {
        private readonly Randomizer randomizer;

        public PythonRandom(Randomizer randomizer)
        {
            this.randomizer = randomizer;
        }

        /// <summary>A whole number from <paramref name="a"/> to <paramref name="b"/>, both included.</summary>
        public int randint(int a, int b)
        {
            return a >= b ? a : randomizer.Next(a, b + 1);
        }

        /// <summary>A number from 0 up to, but not including, 1.</summary>
        public double random()
        {
            return randomizer.NextDouble();
        }
    }

    /// <summary>
    /// Raised when the user's Python script fails or gives no value.
    /// </summary>
    [Serializable]
    public class PythonScriptException : InvalidOperationException
    {
        public PythonScriptException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
