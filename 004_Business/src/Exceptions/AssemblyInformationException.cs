/*
 * Passes its message on to BusinessExceptionBase and adds nothing else.
 */
using System;

namespace Business.Exceptions
{
    public class AssemblyInformationException : BusinessExceptionBase
    {
        public AssemblyInformationException(String message) : base(message)
        {
        }
    }
}
