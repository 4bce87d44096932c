// The library's example: filters a page and checks a URL as the filter's host does, with the
// words of the word-list server (reached through the http_proxy setting).
//
// Usage: mono Wellavio.Example.exe PAGE-FILE URL
using System;
using System.IO;

namespace Wellavio
{
    class Example
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: Wellavio.Example PAGE-FILE URL");
                return 1;
            }
            if (!File.Exists(args[0]))
            {
                Console.WriteLine("There is no file " + args[0]);
                return 1;
            }

            User.CurrentUser = User.PseudoUserNoLogin();
            DirtyWords.Init();

            TextFilterResult result = DirtyWords.TextFilter(File.ReadAllText(args[0]));
            Console.WriteLine("Bad words: " + result.DirtyWordsMatchCount);
            Console.WriteLine(result.ModifiedHtml);

            Console.WriteLine("Clean URL: " + DirtyWords.CleanUrl(args[1]));
            Console.WriteLine("Rule: " + User.CurrentUser.mRules.RuleForUrl(args[1], 0).ShortDescription());
            return 0;
        }
    }
}
