using System;
using System.Collections.Generic;
using System.Linq;
using Pritelio.Evteza.Core;
using Pritelio.Lcms.Search;

namespace Example
{
    /// <summary>
    /// One short command per library part: Example.exe &lt;command&gt; [arguments].
    /// </summary>
    public static class Program
    {
        private static readonly Dictionary<string, Func<string[], int>> Commands = new Dictionary<string, Func<string[], int>>
        {
            { "search", Search },
            { "core", Core },
        };

        public static int Main(string[] args)
        {
            Func<string[], int> command;
            if (args.Length == 0 || !Commands.TryGetValue(args[0], out command))
            {
                Console.WriteLine("commands: " + string.Join(", ", Commands.Keys));
                return 1;
            }
            return command(args.Skip(1).ToArray());
        }

        // 006: search b -h2o y "" ... (fragment/loss pairs)
        private static int Search(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                Console.WriteLine("{0}{1} -> {2}", args[i], args[i + 1], IonTypeConversion.DetermineTypeFromFragmentAndLossStrings(args[i], args[i + 1]));
            }
            var action = RecordPluginUserAction.FromAnonymousType("Search", new { Pairs = args.Length / 2, First = args.FirstOrDefault() });
            Console.WriteLine("{0}: {1}", action.Name, string.Join(" ", action.Attributes));
            return 0;
        }

        // 008: core <count> <seed>
        private static int Core(string[] args)
        {
            var list = new List<int>(new int[int.Parse(args[0])]);
            list.Fill(i => i + 1);
            list.Shuffle(int.Parse(args[1]));
            Console.WriteLine("shuffled: " + string.Join(" ", list));
            Console.WriteLine("ion types: " + string.Join(" ", EnumExtensions.GetValues<IonType>()));
            return 0;
        }
    }
}
