/*
 * Holds the outcome of a Google Drive action: action, success flag, message.
 */
using System;

namespace CYBERIO.Invoice.ViewModel
{
    public class GoogleDriveCompleted
    {
        public string Action { get; set; }

        public bool Success { get; set; }

        public string Message { get; set; }
    }
}
