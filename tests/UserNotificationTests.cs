/*
 * Checks that UserNotification.CallClients stays silent when no UI callback is set, and that an
 * exception thrown by a connected callback reaches RaiseCommunicationErrorEvent with the
 * exception's message as the event's Message.
 */
using System;
using Xunit;

namespace Wellavio.Tests
{
    public class UserNotificationTests
    {
        /// <summary>
        /// Throws with the received message appended, so the test can see that the text given to
        /// CallClients reached the callback.
        /// </summary>
        class FailingCallback : IUserNotificationCallback
        {
            public void ReverseMessage(string message)
            {
                throw new InvalidOperationException("The UI has gone: " + message);
            }
        }

        /// <summary>A UserNotification whose UI has connected with the given callback.</summary>
        class ConnectedNotification : UserNotification
        {
            public ConnectedNotification(IUserNotificationCallback ui)
            {
                // Assigns the inherited callback field directly, the only way these tests give a
                // notification a UI.
                callback = ui;
            }
        }

        [Fact]
        public void CallClientsWithNoUIConnectedDoesNothing()
        {
            UserNotification notification = new UserNotification();
            string error = null;
            notification.RaiseCommunicationErrorEvent += (sender, e) => error = e.Message;

            // With no callback assigned, the handler never runs and error stays null.
            notification.CallClients("hello");

            Assert.Null(error);
        }

        [Fact]
        public void AFailedCallbackRaisesTheCommunicationErrorWithItsMessage()
        {
            UserNotification notification = new ConnectedNotification(new FailingCallback());
            string error = null;
            notification.RaiseCommunicationErrorEvent += (sender, e) => error = e.Message;

            // Traced: "hello" becomes "The UI has gone: hello" in the thrown exception, and that
            // text must come back unchanged through the event.
            notification.CallClients("hello");

            Assert.Equal("The UI has gone: hello", error);
        }
    }
}
