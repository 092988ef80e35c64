/*
 * Shared base for services that turns lower-level Response objects into typed results: CheckResult
 * returns null when the return code is success, so the caller can go on, and otherwise returns a
 * ready failure or error response to hand back. The Create helpers build each outcome, using the
 * private codes -1 for exceptions and -2 for plain failures alongside the success and cancel codes
 * from ReturnCodes.
 */
using System;

namespace CYBERIO.Invoice
{
    public abstract class BaseService
    {
        /// <summary>
        /// Codes for plain failures and caught exceptions; neither appears in ReturnCodes.
        /// </summary>
        private string failCode = "-2";
        private string errorExceptionCode = "-1";

        public virtual Response<T> CheckResult<T>(Response response)
        {
            // Any code other than 0000 is treated as a failure here, including 0001 (skip) and
            // 1111 (cancel).
            if (response.ReturnCode != ReturnCodes.CODE_SUCCESS)
            {
                if (response.ExceptionData != null)
                    return CreateErrorResponse<T>(response.ExceptionData);

                // Keeps the original return code, message and Info, so a 6606 stays 6606 for the
                // caller.
                return CreateFailResponse<T>(response);
            }

            return null;
        }

        public virtual Response CheckResult(Response response)
        {
            if (response.ReturnCode != ReturnCodes.CODE_SUCCESS)
            {
                if (response.ExceptionData != null)
                    return CreateErrorResponse(response.ExceptionData);

                // Unlike the generic overload, this replaces the original code with -2, and the
                // code survives only as the message when Message is null; e.g. code 6603 with no
                // message gives Message 6603.
                return CreateFailResponse(response.Message ?? response.ReturnCode);
            }

            return null;
        }

        protected Response<T> CreateErrorResponse<T>(Exception ex)
        {
            return new Response<T>()
            {
                ExceptionData = new Error(ex.Message, ex),
                ReturnCode = errorExceptionCode
            };
        }

        protected Response<T> CreateCancelResponse<T>()
        {
            return new Response<T>()
            {
                ReturnCode = ReturnCodes.CODE_CANCEL
            };
        }


        protected Response CreateCancelResponse()
        {
            return new Response()
            {
                ReturnCode = ReturnCodes.CODE_CANCEL
            };
        }

        protected Response CreateFailResponse(string message)
        {
            return new Response()
            {
                Message = message,
                ReturnCode = failCode
            };
        }

        protected Response<T> CreateFailResponse<T>(string message)
        {
            return new Response<T>()
            {
                Message = message,
                ReturnCode = failCode
            };
        }

        protected Response<T> CreateFailResponse<T>(Response response)
        {
            return new Response<T>()
            {
                Message = response.Message,
                ReturnCode = response.ReturnCode,
                Info = response.Info
            };
        }

        protected Response CreateErrorResponse(Exception ex)
        {
            return new Response()
            {
                ExceptionData = new Error(ex.Message, ex),
                ReturnCode = errorExceptionCode
            };
        }

        protected Response CreateSucessResponse()
        {
            return new Response()
            {
                ReturnCode = ReturnCodes.CODE_SUCCESS
            };
        }

        protected Response<T> CreateSucessResponse<T>(T data)
        {
            return new Response<T>()
            {
                ReturnCode = ReturnCodes.CODE_SUCCESS,
                Result = data
            };
        }
    }
}
