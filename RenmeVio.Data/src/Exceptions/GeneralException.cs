/*
 * Exception with no message or data of its own, only its type.
 */
using System;

namespace RenmeVio.Data.Exceptions
{
    public class GeneralException : Exception
    {
        public GeneralException() : base()
        { }
    }
}
