/*
 * Carries a message text received from a client, raised by UserNotification.Message and logged by
 * UIInteractionService.
 */
using System;

namespace Wellavio
{
    class MessageArrivedEventArgs : EventArgs
    {
        private string _data; public MessageArrivedEventArgs(string s) { Message = s; } public string Message
        {
            get { return this._data; }
            set { this._data = value; }
        }
    }
}
