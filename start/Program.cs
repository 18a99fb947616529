// The start program: `dotnet run --project start -- [--platform android|iphone|ipad] [--language en|ja|ko|zh-hant|zh-hans]
// [--seed N] [--save DIR] [COMMANDS_FILE...]`; the files run in order; with none, commands come from standard input.
using System;
using System.Collections.Generic;
using System.IO;

public static class Program
{
    public static int Main(string[] pArgs)
    {
        string platform = "android", language = "en", save = Path.Combine(Path.GetTempPath(), "game-save");
        var files = new List<string>();
        int seed = 1;
        for (int i = 0; i < pArgs.Length; i++)
        {
            switch (pArgs[i])
            {
                case "--platform": platform = pArgs[++i]; break;
                case "--language": language = pArgs[++i]; break;
                case "--seed": seed = int.Parse(pArgs[++i]); break;
                case "--save": save = pArgs[++i]; break;
                default: files.Add(pArgs[i]); break;
            }
        }
        GameHost.Start(platform, language, seed, save);
        if (files.Count == 0) GameHost.Run(Console.In);
        foreach (string f in files)
        {
            using (var r = new StreamReader(f))
            {
                if (!GameHost.Run(r)) break;
            }
        }
        return 0;
    }
}
