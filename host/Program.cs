// The host plays Unity's part: `build-patch OUT` is the editor's part, `play DATA` the player's.
using System;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "build-patch") { PatchBuilder.Build(args[1]); return 0; }
        if (args.Length == 2 && args[0] == "play") { Player.Run(args[1], Console.In, Console.IsInputRedirected); return 0; }
        Console.Error.WriteLine("usage: host build-patch OUT | host play DATA");
        return 2;
    }
}
