/*
 * Wraps one CodeDom compiler error together with the generated source that produced it; the
 * exception message is the error's ErrorText.
 */
using System;
using System.CodeDom.Compiler;

namespace alrevan.Theme.Compiler
{
    public class CompilerException : Exception
    {
        CompilerError _error;
        string _generateCode;

        /// <summary>
        /// A null error fails here, because the base constructor reads error.ErrorText.
        /// </summary>
        public CompilerException(CompilerError error, string generateCode)
            : base(error.ErrorText)
        {
            Error = error;
            GenerateCode = generateCode;
        }

        public CompilerError Error
        {
            get { return _error; }
            private set { _error = value; }
        }

        public string GenerateCode
        {
            get { return _generateCode; }
            private set { _generateCode = value; }
        }
    }
}
