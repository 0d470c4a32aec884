using System;

namespace Devart.SytaTor.DataGeneration.Validate
{
    /// <summary>
    /// One problem found in a generator's options, told to the user as a message.
    /// </summary>
    [Serializable]
    public class ValidationSummary
    {
        private readonly string message;

        public ValidationSummary(string message)
        {
            this.message = message;
        }

        public string Message
        {
            get { return message; }
        }

        public override string ToString()
        {
            return message;
        }
    }
}
