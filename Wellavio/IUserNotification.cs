/*
 * Defines a WCF duplex contract: clients call Message, and the service can call ReverseMessage
 * back on the client.
 */
using System.ServiceModel;

namespace Wellavio {
	[ServiceContract(CallbackContract=typeof(Wellavio.IUserNotificationCallback))]
	interface IUserNotification	{
		[OperationContract()]
		void Message(string message);
	}

	/// <summary>
	/// The client implements this interface, and the service invokes it through the callback
	/// channel.
	/// </summary>
	interface IUserNotificationCallback	{
		[OperationContract()]
		void ReverseMessage(string message);
	}
}
