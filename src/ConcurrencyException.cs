/*
 * Exception for concurrency conflicts, carrying a message and an optional inner exception; the
 * SerializationInfo constructor supports runtime serialization of this [Serializable] type.
 */
using System;
using System.Runtime.Serialization;

namespace Priberex.DddInfrastructure.Core;

[Serializable]
public class ConcurrencyException : ApplicationException
{
    public ConcurrencyException(string message) : base(message) { }
 
    public ConcurrencyException(string message, Exception innerException)
        : base(message, innerException) { }
 
    public ConcurrencyException(SerializationInfo info, StreamingContext context)
        : base(info, context) { }
}
