using System;

namespace PrinoVex.Web.Common
{
    /// <summary>
    /// A provider's error: its code and the exception behind it.
    /// </summary>
    public class Error
    {
        public Error(ErrorCode Code, Exception Exception)
        {
            this.Code = Code;
            this.Exception = Exception;
        }

        public ErrorCode Code { get; }
        public Exception Exception { get; }
    }

    public enum ErrorCode
    {
        Unknown
    }
}
