/*
 * Walks the title, selection and controller screens with virtual pads. It checks which pads may
 * move the menus, how trial mode changes the choices, how pads become players and that choosing
 * Exit ends the program. menu and controllerScreen return Game1's gameSelectionState and
 * instructionState so the tests can read their selection and controller fields. Tests that turn
 * trial mode off restore it in finally, because Guide.IsTrialMode is static and later tests would
 * see the change.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using VirtualGamePad;
using Xunit;

namespace Deception.Tests
{
    public class MenuTests
    {
        private static GameSelectionState menu(GameDriver game)
        {
            return GameDriver.Private<GameSelectionState>(game, typeof(Game1), "gameSelectionState");
        }

        private static InstructionState controllerScreen(GameDriver game)
        {
            return GameDriver.Private<InstructionState>(game, typeof(Game1), "instructionState");
        }

        [Fact]
        public void J1_StartsOnTheTitleScreenWithAllContent()
        {
            using (GameDriver game = new GameDriver())
            {
                // A new driver opens on the title with a 1280 by 720 play area.
                Assert.Equal("Title", game.State);
                Assert.Equal(1280, Game1.GameWidth);
                Assert.Equal(720, Game1.GameHeight);
            }
        }

        [Fact]
        public void J2_AnyPadMovesTheMenuAndTrialModeSkipsTwoPlayer()
        {
            using (GameDriver game = new GameDriver())
            {
                // Any pad's A leaves the title, and the selection starts on ONEPLAYER.
                game.Tap(1, "A");
                Assert.Equal("TitleSelection", game.State);
                Assert.Equal(GameSelectionState.GameSelectionMode.ONEPLAYER, menu(game).PlayerSelection);

                // A D-pad press against either end of the list leaves no move behind it.
                game.Tap(2, "Up");
                // From ONEPLAYER, pad 3's stick down lands on EXIT because trial mode leaves
                // TWOPLAYER out.
                VirtualPads.SetStick(3, 0, -1);
                game.Step();
                VirtualPads.SetStick(3, 0, 0);
                game.Step();
                Assert.Equal(GameSelectionState.GameSelectionMode.EXIT, menu(game).PlayerSelection);

                // Down from pad 2 at EXIT is against the end, so a single Up from pad 4 then
                // reaches ONEPLAYER.
                game.Tap(2, "Down");
                game.Tap(4, "Up");
                game.Step();
                Assert.Equal(GameSelectionState.GameSelectionMode.ONEPLAYER, menu(game).PlayerSelection);
            }
        }

        [Fact]
        public void TrialOffMovesDownOntoTwoPlayer()
        {
            // With trial mode off, one Down from ONEPLAYER stops on TWOPLAYER.
            Guide.IsTrialMode = false;
            try
            {
                using (GameDriver game = new GameDriver())
                {
                    game.Tap(1, "A");
                    game.Tap(2, "Down");
                    Assert.Equal(GameSelectionState.GameSelectionMode.TWOPLAYER, menu(game).PlayerSelection);
                }
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        [Fact]
        public void J3_AOnExitClosesTheProgram()
        {
            // Runs the built game as its own process from the test output folder. The startup hook
            // points at VirtualGamePad.dll, and ALSOFT_DRIVERS set to null gives OpenAL Soft its
            // null output instead of a sound device.
            string folder = AppContext.BaseDirectory;
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "Deception.dll")
            {
                WorkingDirectory = folder,
                RedirectStandardInput = true,
            };
            start.Environment["DOTNET_STARTUP_HOOKS"] = Path.Combine(folder, "VirtualGamePad.dll");
            start.Environment["ALSOFT_DRIVERS"] = "null";
            using (Process game = Process.Start(start))
            {
                // Three seconds let the program reach the title before the first command, and 700
                // ms between commands lets the game act on each one.
                Thread.Sleep(3000);
                // Pad 1 presses and releases A to open the selection, taps the stick down to EXIT
                // and presses A to choose it.
                foreach (string command in new[] { "1 A down", "1 A up", "1 stick 0 -1", "1 stick 0 0", "1 A down" })
                {
                    game.StandardInput.WriteLine(command);
                    game.StandardInput.Flush();
                    Thread.Sleep(700);
                }
                // A program still running after 20 seconds is killed so it does not outlive the
                // test; a normal exit must also return code 0.
                bool exited = game.WaitForExit(20000);
                if (!exited)
                {
                    game.Kill();
                }
                Assert.True(exited);
                Assert.Equal(0, game.ExitCode);
            }
        }

        [Fact]
        public void J4_FirstPadToPressABecomesPlayerOneAndTheComputerTakesAnother()
        {
            using (GameDriver game = new GameDriver())
            {
                // Pad 2's first two A taps pass the title and choose one player, which reaches the
                // controller screen.
                game.Tap(2, "A");
                game.Tap(2, "A");
                Assert.Equal("Instructions", game.State);

                // The pad that presses A here becomes player one, the computer takes pad One, and
                // player one's ready marker sits at (423, 595).
                game.Tap(2, "A");
                Assert.Equal(PlayerIndex.Two, controllerScreen(game).PlayerOneController);
                Assert.Equal(PlayerIndex.One, controllerScreen(game).PlayerTwoController);
                Assert.Equal(new Vector2(423, 595), GameDriver.Private<Vector2>(controllerScreen(game), typeof(InstructionState), "playerOneReadyLocation"));
                // Thirty steps are too few to leave the controller screen. By seventy, the game
                // has started on a four-wall level with pad Two as the human and an AIPlayer on
                // pad One.
                game.Steps(30);
                Assert.Equal("Instructions", game.State);

                game.Steps(40);
                Assert.Equal("Game", game.State);
                Assert.Equal(4, game.Level.Walls.Count);
                Assert.Equal(PlayerIndex.Two, game.Level.PlayerList[0].Index);
                Assert.IsType<AIPlayer>(game.Level.PlayerList[1]);
                Assert.Equal(PlayerIndex.One, game.Level.PlayerList[1].Index);
            }
        }

        [Fact]
        public void J5_BackOnTheControllerScreenReturnsToTheTitle()
        {
            using (GameDriver game = new GameDriver())
            {
                game.Tap(1, "A");
                game.Tap(1, "A");
                Assert.Equal("Instructions", game.State);

                // Back works from any pad, here pad 3; it returns to the title with the return
                // flag cleared and the selection reset to ONEPLAYER.
                game.Tap(3, "Back");
                Assert.Equal("Title", game.State);
                Assert.False(controllerScreen(game).IsReturningToMainScreen);
                Assert.Equal(GameSelectionState.GameSelectionMode.ONEPLAYER, menu(game).PlayerSelection);
            }
        }

        [Fact]
        public void J13_TwoPlayersTakeTwoDifferentPadsAndEitherCanPause()
        {
            Guide.IsTrialMode = false;
            try
            {
                using (GameDriver game = new GameDriver())
                {
                    game.Tap(1, "A");
                    game.Tap(1, "Down");
                    game.Tap(1, "A");
                    game.Tap(3, "A");
                    game.Tap(3, "A");
                    Assert.Equal("Instructions", game.State);
                    game.Tap(1, "A");
                    // After pads 3 and 1 press A on the controller screen, pad Three is player one
                    // and pad One player two, and both are human.
                    game.Steps(70);

                    Assert.Equal("Game", game.State);
                    Assert.False(game.Levels.IsPlayerTwoAI);
                    Player one = game.Level.PlayerList[0];
                    Player two = game.Level.PlayerList[1];
                    Assert.Equal(PlayerIndex.Three, one.Index);
                    Assert.Equal(PlayerIndex.One, two.Index);
                    Assert.IsNotType<AIPlayer>(two);

                    // Pad 1 belongs to player two, yet its Start pauses the game and its A resumes
                    // it.
                    game.Tap(1, "Start");
                    Assert.Equal("GamePaused", game.State);
                    game.Tap(1, "A");
                    Assert.Equal("Game", game.State);

                    // FinishRound(3, 8) gives player two the round, and it counts as a two-player
                    // round in the manager's tally.
                    game.FinishRound(3, 8);
                    Assert.Equal(two.Index, game.Level.LevelWinner);
                    Assert.False(game.Level.IsSinglePlayerGame);
                    Assert.Equal(1, game.Levels.PlayerTwoWins);
                }
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }
    }
}
