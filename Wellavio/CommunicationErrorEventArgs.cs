/*
 * Carries the error text from a failed client callback, raised by UserNotification and logged by
 * UIInteractionService.
 */
using System;

namespace Wellavio
{
    class CommunicationErrorEventArgs : EventArgs
    {
        private string _data; public CommunicationErrorEventArgs(string s) { Message = s; } public string Message
        {
            get { return this._data; }
            set { this._data = value; }
        }
    }
}
