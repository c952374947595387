// Stand-in for Expression Encoder's SystemErrorException: a capture device could not be used.
using System;

namespace Microsoft.Expression.Encoder
{
    public class SystemErrorException : Exception
    {
        public SystemErrorException(string strMessage) : base(strMessage)
        {
        }
    }
}
