/*
 * Result envelope passed between services: a string return code, an optional user message, client
 * Info and error data, with Response<T> adding a typed Result. Codes are compared as strings
 * against the ReturnCodes constants.
 */
namespace CYBERIO.Invoice
{
    public class Response
    {
        public string ReturnCode { get; set; }

        /// <summary>
        /// User Readable info
        /// </summary>
        public string? Message { get; set; }

        /// <summary>
        /// Client Handle
        /// </summary>
        public string? Info { get; set; }
        public Error ExceptionData { get; set; }
    }

    public class Response<T> : Response
    {
        public T Result { get; set; }

        /// <summary>
        /// Leaves ReturnCode null; callers fill it through object initializers.
        /// </summary>
        public Response()
        {
            
        }

        /// <summary>
        /// Sets only Result and ReturnCode; Message, Info and ExceptionData stay null.
        /// </summary>
        public Response(T result, string returnCode) 
        {
            Result = result;
            ReturnCode = returnCode;
        }

        public Response(T result, string returnCode, string message) : this(result, returnCode) 
        {
            Message = message;
        }

    }

    /// <summary>
    /// Codes are four-digit strings except CODE_ENCRYPTERR, which has three; the -1 and -2 codes
    /// used by BaseService are not listed here.
    /// </summary>
    public class ReturnCodes
    {
        public const string CODE_SUCCESS = "0000";
        public const string CODE_SKIP = "0001";
        public const string CODE_FAILURE = "6699";
        public const string CODE_CANCEL = "1111";
        public const string CODE_NOTMATCH = "6601";
        public const string CODE_ENCRYPTERR = "919";

        public const string CODE_DIFFACCOUNT = "6602";
        public const string CODE_PPMOFAPITIMEOUT = "6603";
        public const string CODE_PPMOFAPIERROR = "6604";
        public const string CODE_PPMOFAPIMAINTAIN = "6605";
        public const string CODE_INVSEARCHERROR = "6606";
        public const string CODE_SYSTEM_BUSY = "6607";
        public const string CODE_APPVERMISS = "6608";
        public const string CODE_INVBLOCK = "6609";
    }
}
