/*
 * Hosts one UserNotification instance as a WCF service on a local named pipe, publishes metadata
 * over HTTP, and keeps the host and instance in static state. Start must run before TellUser, and
 * only once until Stop clears the host. Start subscribes to the instance's events, so client
 * messages and callback errors reach the log. TellUser pushes a string back through the instance
 * to the client that called it last.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Wellavio 
{
    class UIInteractionService
    {
        // Host property:
        static ServiceHost host;
		static UserNotification m_implementation;
		public static bool DoInitOffline = true;

        public static void Start(UserNotification userNotification)
        {
            if (host != null)
            {
                // A second Start without a Stop in between is refused.
                throw new Exception("A service host is already running.");
            }

			System.Uri[] baseAddresses = new [] {new System.Uri("http://localhost:8080/nativusernotification")};
			// Passing an instance instead of a type requires the single-instance mode that
			// UserNotification declares.
			host = new ServiceHost(userNotification, baseAddresses);

			System.ServiceModel.Description.ServiceMetadataBehavior metadataBehavior = new System.ServiceModel.Description.ServiceMetadataBehavior();
			// The HTTP base address serves only metadata through GET; the one service endpoint is
			// on the pipe.
			metadataBehavior.HttpGetEnabled = true;
			metadataBehavior.MetadataExporter.PolicyVersion = System.ServiceModel.Description.PolicyVersion.Policy15;
			host.Description.Behaviors.Add(metadataBehavior);

			// Create NamedPipe binding
			String address = "net.pipe://localhost/nativusernotification";
			NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
			// The final security mode is Transport with encryption and signing. The infinite
			// ReceiveTimeout keeps idle sessions from being dropped.
			binding.Security.Mode = NetNamedPipeSecurityMode.Transport;
			binding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign;
			binding.ReceiveTimeout = TimeSpan.MaxValue;

			host.AddServiceEndpoint(typeof(Wellavio.IUserNotification), binding, address);
			try
			{
				host.Open();
			}
			catch
			{
				// A failed Open clears host so that Start can be retried, and the exception still
				// reaches the caller.
				host.Abort();
				host = null;
				throw;
			}

			// The events are hooked up only after the host has opened successfully.
			m_implementation = userNotification;
			userNotification.RaiseMessageArrivedEvent += HandleMessageArrivedEvent;
			userNotification.RaiseCommunicationErrorEvent += HandleCommunicationErrorEvent;
        }

        public static void Stop()
        {
            if (host != null)
            {
                host.Close();
                host = null;
            }

			// Stop may be called even when no host was started. Afterwards implementation is null
			// and TellUser throws.
			m_implementation = null;
        }


		public static void HandleMessageArrivedEvent(object sender, MessageArrivedEventArgs e)
		{
			Log.Entry(e.Message);
		}

		public static void HandleCommunicationErrorEvent(object sender, CommunicationErrorEventArgs e) { Log.Entry("UI Service CommunicationErrorEvent: " + (e.Message)); }
		
		/// <summary>
		/// This stays null before a successful Start and after Stop.
		/// </summary>
		public static UserNotification implementation { get { return (m_implementation); } }

		// Use this to send a message string from this side of the service
		public static void TellUser(String s) { m_implementation.CallClients(s); }
    }
}
