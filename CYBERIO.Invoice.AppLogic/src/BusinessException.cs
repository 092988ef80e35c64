/*
 * Exception carrying only a message, which is passed to the base Exception.
 */
using System;

namespace CYBERIO.Invoice
{
    public class BusinessException : Exception
    {
        public BusinessException(String errorMsg) : base(errorMsg)
        {
        }
    }
}
