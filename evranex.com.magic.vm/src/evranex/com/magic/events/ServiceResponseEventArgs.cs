using System;

namespace evranex.com.magic.events
{
    /// <summary>
    /// The server's answer to one request.
    /// </summary>
    public class ServiceResponseEventArgs : EventArgs
    {
        /// <summary>
        /// The answer's body (JSON), when one came.
        /// </summary>
        public string Response { get; set; }

        /// <summary>
        /// Empty when the request succeeded; otherwise the HTTP status code, or why no answer came.
        /// </summary>
        public string ErrorCode { get; set; }

        public bool Success
        {
            get { return string.IsNullOrEmpty(ErrorCode); }
        }
    }
}
