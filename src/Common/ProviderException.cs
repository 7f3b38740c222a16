using System;

namespace PrinoVex.Web.Common
{
    /// <summary>
    /// Thrown by a provider; the error's exception becomes the inner exception.
    /// </summary>
    public class ProviderException : Exception
    {
        public ProviderException(string message, Error error)
            : base(message, error.Exception)
        {
        }
    }
}
