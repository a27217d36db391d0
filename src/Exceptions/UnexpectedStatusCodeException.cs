/*
 * Defines an exception that is built from a message string alone.
 */
using System;

namespace RestSharp.Authenticators.Digest.Exceptions;

public class UnexpectedStatusCodeException : Exception {
    public UnexpectedStatusCodeException(string message) : base(message) { }
}
