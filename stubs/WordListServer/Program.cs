// Stand-in for the filter's word-list server, part of the filter's back office and not in these
// files. It answers DirtyWords.GetInfoFromServer's request,
//   GET /GetInfo.aspx?InfoType=3&IArg1=4&IArg2=<user id>
// with the "key#value#..." pairs of the requested user (User) and of words.txt beside it (Bad,
// Good, BaseThresholdRejectPage, BaseThresholdNoPictures), encrypted by HideAndSeek.Hide in the way
// that GetInfoFromServer decrypts, and any other request with 404. Clients reach it through the
// standard proxy setting, such as http_proxy=http://127.0.0.1:PORT.
//
// Usage: mono WordListServer.exe PORT
using System;
using System.IO;
using System.Net;
using System.Text;
using Wellavio;

class WordListServer
{
    // The passphrase that GetInfoFromServer decrypts the answer with.
    const string Passphrase = "<decryption-passphrase>";

    static void Main(string[] args)
    {
        int port = Convert.ToInt32(args[0]);
        string wordsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "words.txt");

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://*:" + port + "/");
        listener.Start();
        Console.WriteLine("Word-list server listening on port " + port + ", serving " + wordsFile);

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            HttpListenerRequest request = context.Request;
            string answer;
            if (request.Url.AbsolutePath == "/GetInfo.aspx"
                && request.QueryString["InfoType"] == "3"
                && request.QueryString["IArg1"] == "4"
                && request.QueryString["IArg2"] != null)
            {
                answer = HideAndSeek.Hide(Information(request.QueryString["IArg2"], wordsFile), Passphrase);
            }
            else
            {
                context.Response.StatusCode = 404;
                answer = "Unknown request";
            }
            Console.WriteLine(context.Response.StatusCode + " " + request.Url);

            byte[] body = Encoding.ASCII.GetBytes(answer);
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    /// <summary>
    /// "User#id" followed by each "key=value" line of the words file as "#key#value".
    /// </summary>
    static string Information(string userID, string wordsFile)
    {
        StringBuilder information = new StringBuilder("User#" + userID);
        foreach (string line in File.ReadAllLines(wordsFile, Encoding.UTF8))
        {
            int equals = line.IndexOf('=');
            if (equals > 0)
            {
                information.Append("#" + line.Substring(0, equals).Trim() + "#" + line.Substring(equals + 1).Trim());
            }
        }
        return information.ToString();
    }
}
