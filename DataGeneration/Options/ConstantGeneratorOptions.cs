using System;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Options of a constant: the one value given in every row.
    /// </summary>
    [Serializable]
    public class ConstantGeneratorOptions : CommonGeneratorOptions
    {
        private object userDefinedConstant;
        private bool isConstantSet;

        public ConstantGeneratorOptions()
        {
        }

        public ConstantGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        /// <summary>
        /// The value; until the user sets one, the default constant of the column type. A null
        /// gives nulls.
        /// </summary>
        public object UserDefinedConstant
        {
            get
            {
                if (!isConstantSet)
                {
                    userDefinedConstant = GetDefaultUserDefinedConstant();
                    isConstantSet = true;
                }
                return userDefinedConstant;
            }
            set
            {
                userDefinedConstant = value;
                isConstantSet = true;
            }
        }

        /// <summary>
        /// The constant of a column type before the user sets one: an empty string.
        /// </summary>
        protected virtual object GetDefaultUserDefinedConstant()
        {
            return string.Empty;
        }
    }
}
