using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Wellavio.Tests
{
    /// <summary>
    /// Starts a stand-in of stubs/ from the test's output folder under mono, and ends it.
    /// </summary>
    public class StubProcess : IDisposable
    {
        /// <summary>The runtime that runs the tests, and the folder the tests were built into.</summary>
        public static readonly string Mono = Process.GetCurrentProcess().MainModule.FileName;
        public static readonly string OutputFolder = Path.GetDirectoryName(new Uri(typeof(StubProcess).Assembly.CodeBase).LocalPath);

        readonly Process process;

        /// <summary>Returns once the stand-in has written its first line, which it does when it listens.</summary>
        public StubProcess(string exeName, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(Mono, "\"" + Path.Combine(OutputFolder, exeName) + "\" " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            process = Process.Start(info);
            process.StandardOutput.ReadLine();
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
        }
    }
}
