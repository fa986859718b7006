/*
 * Extension that stores a key/value pair in an exception's Data, overwriting an existing key, and
 * returns that exception with its own type for chaining.
 */
using System;


namespace LongLine.Infrastructure.Extensions
{
    internal static class ExceptionEx
    {
        public static TException WithData<TException>(this TException exception, object Key, object Value) 
            where TException : Exception
        {
            exception.Data[Key] = Value;
            return exception;
        }
    }
}
