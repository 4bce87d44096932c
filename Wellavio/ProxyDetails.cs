/*
 * Holds a proxy's address, port, user name and password as plain strings, each starting empty
 * rather than null.
 */
namespace Wellavio
{
    public class ProxyDetails
    {
        public string address = "";
        public string port = "";
        public string user = "";
        public string password = "";

        public ProxyDetails()
        {
            address = "";
            port = "";
            user = "";
            password = "";
        }
    }
}
