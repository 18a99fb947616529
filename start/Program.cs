// The start program: `dotnet run --project start -- [--platform android|iphone|ipad] [--language en|ja|ko|zh-hant|zh-hans]
// [--seed N] [--save DIR] [COMMANDS_FILE]`; with no file, commands come from standard input.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] pArgs)
    {
        string platform = "android", language = "en", save = Path.Combine(Path.GetTempPath(), "game-save"), file = null;
        int seed = 1;
        for (int i = 0; i < pArgs.Length; i++)
        {
            switch (pArgs[i])
            {
                case "--platform": platform = pArgs[++i]; break;
                case "--language": language = pArgs[++i]; break;
                case "--seed": seed = int.Parse(pArgs[++i]); break;
                case "--save": save = pArgs[++i]; break;
                default: file = pArgs[i]; break;
            }
        }
        GameHost.Start(platform, language, seed, save);
        TextReader input = file == null ? Console.In : new StreamReader(file);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (!GameHost.Command(line)) break;
        }
        return 0;
    }
}
