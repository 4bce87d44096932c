/*
 * Implements the service contract as one shared instance that can serve calls concurrently.
 * Message records the caller's callback channel and raises an event. CallClients later uses that
 * channel to send a string back and reports any failure through a second event.
 */
using System;
using System.ServiceModel;

namespace Wellavio
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    class UserNotification : IUserNotification
    {
        public virtual void Message(String message)
        {
			// Each call replaces the stored channel, so CallClients reaches only the most recent
			// caller.
			callback = OperationContext.Current.GetCallbackChannel<IUserNotificationCallback>();
			OnRaiseMessageArrivedEvent(new MessageArrivedEventArgs(message));
        }
		
        public virtual void CallClients(String message)
        {
			try
			{
				// The local copy keeps a concurrent Message from swapping the channel between the
				// null check and the call. Until a Message arrives, nothing is sent.
				IUserNotificationCallback context = callback;
				if (context != null) { context.ReverseMessage(message); }
			}
			catch (Exception e)
			{
				OnRaiseCommunicationErrorEvent(new CommunicationErrorEventArgs(e.Message));
			}
        }
		
		public event EventHandler<MessageArrivedEventArgs> RaiseMessageArrivedEvent;
		
		public event EventHandler<CommunicationErrorEventArgs> RaiseCommunicationErrorEvent;
		
		/// <summary>
		/// Copying the delegate first keeps a handler that unsubscribes between the check and the
		/// call from causing a null call.
		/// </summary>
		protected virtual void OnRaiseMessageArrivedEvent(MessageArrivedEventArgs e) { EventHandler<MessageArrivedEventArgs> handler = RaiseMessageArrivedEvent; if (handler != null) { handler(this, e); } }
		protected virtual void OnRaiseCommunicationErrorEvent(CommunicationErrorEventArgs e) { EventHandler<CommunicationErrorEventArgs> handler = RaiseCommunicationErrorEvent; if (handler != null) { handler(this, e); } }

		protected IUserNotificationCallback callback;
    }
}
