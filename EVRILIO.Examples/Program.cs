using System;
using System.Collections.Generic;

namespace EVRILIO.Examples
{
    /// <summary>
    /// One short example for each library part that the program's start does not reach, run by its name:
    /// bash examples.sh NAME (README, "Examples").
    /// </summary>
    public static class Program
    {
        static readonly Dictionary<string, Action> Examples = new Dictionary<string, Action>
        {
            { "socket", SocketServerExample.Run },
            { "vehicle", VehicleDataExample.Run },
            { "app", AppCommonExample.Run },
            { "tools", ToolsExample.Run },
            { "bank", BankExample.Run },
        };

        static int Main(string[] args)
        {
            // Mono takes the console's code page from LANG's zh_CN (as the program's Chinese Windows): print UTF-8.
            Console.OutputEncoding = new System.Text.UTF8Encoding(false);
            Action run;
            if (args.Length != 1 || !Examples.TryGetValue(args[0], out run))
            {
                Console.Error.WriteLine("usage: bash examples.sh " + string.Join("|", Examples.Keys));
                return 2;
            }
            run();
            return 0;
        }
    }
}
