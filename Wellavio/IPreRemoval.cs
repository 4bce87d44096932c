namespace Wellavio.WebServices
{
    /// <summary>
    /// Identifies the client that asks the pre-removal service to confirm.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ClientIdentifier
    {
    }

    /// <summary>
    /// The pre-removal service's answer to Confirm.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ServerResponse
    {
    }
}

[System.ServiceModel.ServiceContractAttribute()]
public interface IPreRemoval
{
    [System.ServiceModel.OperationContractAttribute()]
    Wellavio.WebServices.ServerResponse Confirm(Wellavio.WebServices.ClientIdentifier clientIdentifier);
}
