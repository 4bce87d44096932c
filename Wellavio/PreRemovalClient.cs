[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
public class PreRemovalClient : System.ServiceModel.ClientBase<IPreRemoval>, IPreRemoval
{

    public PreRemovalClient()
    {
    }

    public PreRemovalClient(string endpointConfigurationName) : 
            base(endpointConfigurationName)
    {
    }

    public PreRemovalClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress)
    {
    }

    public PreRemovalClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress)
    {
    }

    public PreRemovalClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress)
    {
    }

    public Wellavio.WebServices.ServerResponse Confirm(Wellavio.WebServices.ClientIdentifier clientIdentifier)
    {
        return base.Channel.Confirm(clientIdentifier);
    }
}
