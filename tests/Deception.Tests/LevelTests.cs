/*
 * Plays one-player matches through GameDriver and VirtualPads to check the level itself. It covers
 * steering and collecting, decoy costs and freezing, walls, portals and wrap-around, time-up
 * scoring, match end and the pause menu. The helpers read level internals for the asserts: sprites
 * returns the level's allSprites list, binTotal adds the quarters' point totals and look names the
 * player's current texture. A stick set with SetStick stays held until it is set again, so tests
 * zero it before the next move.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using VirtualGamePad;
using Xunit;

namespace Deception.Tests
{
    public class LevelTests
    {
        internal static List<Sprite> sprites(Level level)
        {
            return GameDriver.Private<List<Sprite>>(level, typeof(Level), "allSprites");
        }

        internal static int binTotal(Level level)
        {
            // Only bins 0 to 3 are summed; getSpritesForBin answers -1 outside that range, which
            // would throw the total off.
            return Enumerable.Range(0, 4).Sum(bin => level.getSpritesForBin(bin));
        }

        private static string look(Player player)
        {
            // Callers compare only the end of this name, so whatever folder path comes before it
            // does not matter.
            return GameDriver.Private<AnimationPlayer>(player, typeof(Player), "animationPlayer").Animation.Texture.Name;
        }

        [Fact]
        public void J6_ThePlayerSteersCollectsCrystalsAndBrightens()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartOnePlayer(1);
                Player me = game.Level.PlayerList[0];
                // A started round already has crystals in its quarters, its music playing, default
                // player names and under a minute on the clock.
                Assert.True(binTotal(game.Level) > 0);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Same(game.Level.LevelMusic, MediaPlayer.Queue.ActiveSong);
                Assert.Equal("Player 1", me.PlayerName);
                Assert.Equal("Player 2", game.Level.PlayerList[1].PlayerName);
                Assert.True(game.Levels.TimeRemainingInLevel < System.TimeSpan.FromMinutes(1));

                float startX = me.GetPosition().X;
                VirtualPads.SetStick(1, 1, 0);
                game.Steps(10);
                // Ten steps at full stick right add 90, so the player moves 9 per step, and
                // rotation PiOver2 means it now faces right.
                Assert.Equal(startX + 90, me.GetPosition().X, 1);
                Assert.Equal(MathHelper.PiOver2, me.GetRotation(), 2);
                game.Steps(200);
                // 200 more steps at 9 each would carry it far past the screen, so the range shows
                // the right wall stopping it short of the 1280 edge.
                Assert.InRange(me.GetPosition().X, 1150, 1243);

                // Into the top-left corner, where no crystal spawns.
                VirtualPads.SetStick(1, -1, 1);
                game.Steps(200);
                Assert.InRange(me.GetPosition().X, 37, 80);
                Assert.InRange(me.GetPosition().Y, 37, 80);
                VirtualPads.SetStick(1, 0, 0);

                Vector2 at = me.GetPosition();
                // Points are zeroed so each crystal's value can be read off the total: small 1,
                // medium 5, large 20.
                me.PointsAvailable = 0;
                game.Level.addSmallSprite(at.X, at.Y);
                game.Steps(3);
                // Crystals are added right on the player, so a few steps are enough for the touch
                // to collect them: 0 + 1 = 1.
                Assert.Equal(1, me.PointsAvailable);
                game.Level.addMediumSprite(at.X, at.Y);
                game.Steps(3);
                // 1 + 5 = 6, which already switches the player to the first brighter texture.
                Assert.Equal(6, me.PointsAvailable);
                Assert.EndsWith("player1bright", look(me));
                game.Level.addMediumSprite(at.X, at.Y);
                game.Level.addMediumSprite(at.X, at.Y);
                game.Steps(4);
                // Two more mediums: 6 + 10 = 16, and the next texture.
                Assert.Equal(16, me.PointsAvailable);
                Assert.EndsWith("player1brighter", look(me));
                game.Level.addLargeSprite(at.X, at.Y);
                game.Level.addLargeSprite(at.X, at.Y);
                game.Steps(4);
                // Two larges: 16 + 40 = 56.
                Assert.Equal(56, me.PointsAvailable);
                game.Level.addLargeSprite(at.X, at.Y);
                game.Steps(3);
                Assert.Equal(76, me.PointsAvailable);
                // One more large: 56 + 20 = 76, and the brightest texture.
                Assert.EndsWith("player1brightest", look(me));

                // Up and to the left of the player, facing that way, only a crystal's lower-right
                // part touches it.
                game.Level.addSmallSprite(at.X - 26, at.Y - 26);
                game.Steps(3);
                Assert.Equal(77, me.PointsAvailable);
                game.Level.addMediumSprite(at.X - 26, at.Y - 26);
                game.Steps(3);
                Assert.Equal(82, me.PointsAvailable);
            }
        }

        [Fact]
        public void J7_DecoysCostPointsAndFreezeTheOpponentWhoTouchesThem()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartOnePlayer(1);
                Player me = game.Level.PlayerList[0];
                Player computer = game.Level.PlayerList[1];
                // 100 points cover one decoy of each kind.
                me.PointsAvailable = 100;

                game.Tap(1, "A");
                // A drops a decoy costing 15: 100 − 15 = 85.
                Assert.Equal(85, me.PointsAvailable);
                game.Tap(1, "X");
                // X costs 60: 85 − 60 = 25, the large decoy's cost in RuleTests.
                Assert.Equal(25, me.PointsAvailable);
                game.Tap(1, "X");
                // With 25 left a second X is refused, because a drop needs more points than its
                // cost, and nothing is spent.
                Assert.Equal(25, me.PointsAvailable);

                List<Sprite> decoys = sprites(game.Level).Where(s => !s.IsLegit).ToList();
                Assert.Equal(2, decoys.Count);
                // Both decoys carry the dropper's index, and dropping them does not freeze the
                // dropper.
                Assert.All(decoys, d => Assert.Equal(me.Index, d.SetByPlayer));
                Assert.False(me.IsFrozen);
                // Single fails unless exactly one of the two decoys is a MediumSprite.
                Sprite decoy = decoys.OfType<MediumSprite>().Single();

                computer.PointsAvailable = 14;
                // Setting both Position and TargetPosition lands the decoy on the computer and
                // keeps it from drifting away before the touch.
                decoy.Position = decoy.TargetPosition = computer.GetPosition();
                game.Steps(2);

                Assert.True(computer.IsFrozen);
                // Touching the human's decoy freezes the computer, takes all 14 of its points and
                // removes the decoy.
                Assert.Equal(0, computer.PointsAvailable);
                Assert.DoesNotContain(decoy, sprites(game.Level));
                // The burst is the legit crystals still travelling, those whose position differs
                // from their target; their values add up to the 14 lost points and each lands 40
                // to 110 from the computer.
                List<Sprite> burst = sprites(game.Level).Where(s => s.IsLegit && s.TargetPosition != s.Position).ToList();
                Assert.Equal(14, burst.Sum(s => s.PointValue));
                Assert.All(burst, s => Assert.InRange(Vector2.Distance(s.TargetPosition, computer.GetPosition()), 40, 110));
                float rotation = computer.GetRotation();
                game.Step();
                // A frozen player's rotation changes from one step to the next with no stick
                // input.
                Assert.NotEqual(rotation, computer.GetRotation());
            }
        }

        [Fact]
        public void J9_ClosedArenaThenPortalsThenWrapAround()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartOnePlayer(1);
                // Level 1: straight up into the top wall, which stops the player with Y between 37
                // and 80.
                VirtualPads.SetStick(1, 0, 1);
                game.Steps(60);
                Assert.InRange(game.Level.PlayerList[0].GetPosition().Y, 37, 80);
                VirtualPads.SetStick(1, 0, 0);
                // FinishRound then NextRound end this round and start the next one, so the same
                // match moves on to level 2.
                game.FinishRound(0, 0);
                game.NextRound(1);

                // Level 2: up through the gap between the top walls and out of the screen.
                Assert.Equal(3, game.Level.Portals.Count);
                VirtualPads.SetStick(1, 0, 1);
                game.Steps(40);
                // Leaving through the portal puts the player at portal B's centre X and low on the
                // screen, Y over 600.
                Assert.Equal(game.Level.Portals[0].B.Center.X, game.Level.PlayerList[0].GetPosition().X);
                Assert.True(game.Level.PlayerList[0].GetPosition().Y > 600);
                VirtualPads.SetStick(1, 0, 0);
                game.FinishRound(0, 0);
                game.NextRound(1);

                // Level 3: left out of the screen and in again on the right.
                Assert.True(game.Level.WorldWrap);
                VirtualPads.SetStick(1, -1, 0);
                game.Steps(40);
                // Forty steps left take the player past the left edge and back in on the right, X
                // over 900.
                Assert.True(game.Level.PlayerList[0].GetPosition().X > 900);
            }
        }

        [Fact]
        public void J10_TimeUpStopsPlayCrownsTheWinnerAndAReleaseGoesOn()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartOnePlayer(1);
                Level first = game.Level;
                // FinishRound(40, 10) ends the round with player one ahead.
                game.FinishRound(40, 10);

                // Once the round has ended, play stops and the music pauses. Pad One wins, the
                // round counts as single player, and the manager tallies one win for player one.
                Assert.False(first.GameRunning);
                Assert.Equal(MediaState.Paused, MediaPlayer.State);
                Assert.Equal(PlayerIndex.One, first.LevelWinner);
                Assert.True(first.IsSinglePlayerGame);
                Assert.Equal(1, game.Levels.PlayerOneWins);
                Assert.Equal(0, game.Levels.PlayerTwoWins);

                // Holding A keeps the finished level on screen; only the release moves on to a new
                // level that is already running.
                VirtualPads.SetButton(1, "A", true);
                game.Steps(3);
                Assert.Same(first, game.Level);
                VirtualPads.SetButton(1, "A", false);
                game.Steps(3);
                Assert.NotSame(first, game.Level);
                Assert.True(game.Level.GameRunning);
            }
        }

        [Fact]
        public void J11_TwoRoundLeadEndsTheMatchThenCreditsThenTitle()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartOnePlayer(1);
                // Two won rounds give player one a two-round lead, which ends the match at once
                // with the win screen.
                game.FinishRound(30, 0);
                game.NextRound(1);
                game.FinishRound(30, 0);
                game.NextRound(1);

                Assert.True(game.Levels.isWinScreenShowing());
                Assert.True(GameDriver.Private<bool>(game.Levels, typeof(LevelManager), "playerOneWins"));
                // The win screen still runs in the Game state, and A moves on to Credits.
                Assert.Equal("Game", game.State);
                game.Tap(1, "A");
                game.Step();
                Assert.Equal("Credits", game.State);

                // After a step on Credits, A returns to the title, which clears the wins, GameOver
                // and the win screen.
                game.Step();
                game.Tap(1, "A");
                game.Step();
                Assert.Equal("Title", game.State);
                Assert.Equal(0, game.Levels.PlayerOneWins);
                Assert.False(game.Levels.GameOver);
                Assert.False(game.Levels.isWinScreenShowing());
            }
        }

        [Fact]
        public void MatchGoesToTheLastLevelAndEndsTiedOrWonThere()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartOnePlayer(1);
                // Three tied rounds play every level, and the match ends in a tie only after the
                // last one.
                for (int round = 0; round < 3; round++)
                {
                    Assert.False(game.Levels.isWinScreenShowing());
                    game.FinishRound(5, 5);
                    game.NextRound(1);
                }
                Assert.True(GameDriver.Private<bool>(game.Levels, typeof(LevelManager), "tieGame"));

                // Two A taps, with steps between them, go from the tie screen through the credits
                // to the title.
                game.Tap(1, "A");
                game.Steps(2);
                game.Tap(1, "A");
                game.Step();
                Assert.Equal("Title", game.State);
                game.StartOnePlayer(1);
                // Second match: player two takes round one 9 to 5, a lead of only one, so the tied
                // second round does not end it; the lead still stands after the last level and
                // player two wins there.
                game.FinishRound(5, 9);
                game.NextRound(1);
                game.FinishRound(5, 5);
                game.NextRound(1);
                Assert.False(game.Levels.isWinScreenShowing());
                game.FinishRound(5, 5);
                game.NextRound(1);
                Assert.True(GameDriver.Private<bool>(game.Levels, typeof(LevelManager), "playerTwoWins"));
            }
        }

        [Fact]
        public void J12_PauseResumesWhereItStoppedOrResetsTheMatch()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartOnePlayer(1);
                // Start pauses the game, and over ten paused steps the round clock and the music
                // both stay stopped.
                game.Tap(1, "Start");
                Assert.Equal("GamePaused", game.State);
                System.TimeSpan left = game.Levels.TimeRemainingInLevel;
                game.Steps(10);
                Assert.Equal(left, game.Levels.TimeRemainingInLevel);
                Assert.Equal(MediaState.Paused, MediaPlayer.State);

                // Stick down and then up moves the pause selection away and back to its first
                // entry, which A takes to resume; one step later the clock runs again.
                VirtualPads.SetStick(1, 0, -1);
                game.Step();
                VirtualPads.SetStick(1, 0, 1);
                game.Step();
                VirtualPads.SetStick(1, 0, 0);
                game.Tap(1, "A");
                Assert.Equal("Game", game.State);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                game.Step();
                Assert.True(game.Levels.TimeRemainingInLevel < left);

                // Unplugging the pad pauses the game on its own; once it is plugged back, Down
                // then A picks Reset.
                VirtualPads.Unplug(1);
                game.Step();
                Assert.Equal("GamePaused", game.State);
                VirtualPads.Plug(1);
                game.Step();
                game.Tap(1, "Down");
                game.Tap(1, "A");
                game.Step();
                Assert.Equal("Title", game.State);
                // Reset leaves no level in session and no players in the current level.
                Assert.False(game.Levels.LevelInSession);
                Assert.Empty(game.Level.PlayerList);
            }
        }
    }
}
