// Stand-in for the filter's pre-removal service, part of the filter's back office and not in these
// files. It hosts IPreRemoval, the contract that PreRemovalClient calls, on a BasicHttpBinding
// endpoint at the address given on the command line, and answers each Confirm with a
// ServerResponse, writing a line for each call.
//
// Usage: mono PreRemovalService.exe http://127.0.0.1:PORT/PreRemoval
using System;
using System.ServiceModel;
using System.Threading;
using Wellavio.WebServices;

[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
class PreRemovalService : IPreRemoval
{
    int confirmations;

    public ServerResponse Confirm(ClientIdentifier clientIdentifier)
    {
        Console.WriteLine("Confirm " + Interlocked.Increment(ref confirmations) + (clientIdentifier == null ? " without a client identifier" : ""));
        return new ServerResponse();
    }

    static void Main(string[] args)
    {
        ServiceHost host = new ServiceHost(new PreRemovalService());
        host.AddServiceEndpoint(typeof(IPreRemoval), new BasicHttpBinding(), args[0]);
        host.Open();
        Console.WriteLine("Pre-removal service listening at " + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }
}
