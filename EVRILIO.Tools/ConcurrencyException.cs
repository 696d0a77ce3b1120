/*
 * Exception type signalling a concurrency conflict, created either empty or with a message.
 */
using System;

namespace EVRILIO.Tools
{
    /// <summary>
    /// 并发异常信息
    /// </summary>
    public class ConcurrencyException : Exception
    {
        public ConcurrencyException() { }

        public ConcurrencyException(string message)
            : base(message)
        { }

    }
}
