// Stand-in for Xbox 360 controllers: the .NET startup hook (DOTNET_STARTUP_HOOKS) that lets the
// unchanged game be played from standard input. Once the game has started SDL it plugs in pads 1
// to 4, then carries out one VirtualPads command a line until the input ends.
using System;
using System.Threading;
using VirtualGamePad;

/// <summary>
/// Called by the runtime before the game's Main.
/// </summary>
internal static class StartupHook
{
    public static void Initialize()
    {
        Thread reader = new Thread(readCommands) { IsBackground = true, Name = "VirtualGamePad" };
        reader.Start();
    }

    private static void readCommands()
    {
        VirtualPads.WaitForGame();
        for (int pad = 1; pad <= 4; pad++)
        {
            VirtualPads.Plug(pad);
        }

        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            try
            {
                VirtualPads.Apply(line);
            }
            catch (FormatException e)
            {
                Console.Error.WriteLine("virtual pad: " + e.Message);
            }
        }
    }
}
