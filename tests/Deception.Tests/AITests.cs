/*
 * Drives one-player matches through GameDriver to check the computer opponent. It checks that the
 * computer steers to crystals and prefers the quarter with the lowest decoyMemory count. It also
 * checks that the computer drops decoys when it holds many points, and that MemoryValue rises as a
 * round's time runs down. Each test builds its own GameDriver inside using, so every match starts
 * from the title with fresh state.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace Deception.Tests
{
    public class AITests
    {
        [Fact]
        public void J8_TheComputerHeadsForTheRichestQuarterAndCollects()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartOnePlayer(1);
                // StartOnePlayer leaves the human at PlayerList[0] and the computer at [1]; the
                // cast throws if the second player is not an AIPlayer.
                AIPlayer computer = (AIPlayer)game.Level.PlayerList[1];
                LargeSprite crystal = new LargeSprite(game.Level, 150, 550);
                game.Level.addLargeSprite(crystal);

                // The 1200-frame cap ends the loop even if the crystal is never taken, so the
                // assert below fails instead of the test running on.
                for (int frame = 0; frame < 1200 && !crystal.IsDead; frame++)
                {
                    game.Step();
                }
                Assert.True(crystal.IsDead);
                Assert.True(computer.PointsAvailable >= 20);
                // The human never moves, so the large crystal's 20 points must have gone to the
                // computer.
                Assert.True(game.Level.PlayerList[0].PointsAvailable < 20);

                // Decoys remembered in every quarter: it still heads for the least remembered.
                crystal = new LargeSprite(game.Level, 1100, 150);
                game.Level.addLargeSprite(crystal);
                List<int> memory = GameDriver.Private<List<int>>(computer, typeof(AIPlayer), "decoyMemory");
                for (int bin = 0; bin < memory.Count; bin++)
                {
                    // Every quarter gets a high count, but the crystal's own quarter gets 5000
                    // against 10000 everywhere else, so it is still the lowest.
                    memory[bin] = bin == crystal.LevelBin ? 5000 : 10000;
                }
                for (int frame = 0; frame < 1200 && !crystal.IsDead; frame++)
                {
                    game.Step();
                }
                // For square boxes, touching puts the centres within 64·√2/2 ≈ 45.3 plus 32·√2/2 ≈
                // 22.6, about 67.9, which the bound of 68 covers.
                Assert.True(crystal.IsDead);
                // The computer took it: touching boxes put the centres within half the player's
                // diagonal (64 wide) and half the crystal's (32 wide).
                Assert.InRange(Vector2.Distance(computer.GetPosition(), crystal.Position), 0, 68);
            }
        }

        [Fact]
        public void AnAngryComputerDropsDecoys()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartOnePlayer(1);
                AIPlayer computer = (AIPlayer)game.Level.PlayerList[1];
                // 500 points is far above any decoy's cost, so the computer can keep paying for
                // decoys through the 400 steps.
                computer.PointsAvailable = 500;
                game.Steps(400);
                // A decoy is a sprite with IsLegit false, and SetByPlayer ties it to the computer
                // rather than the human, who drops none here.
                Assert.Contains(LevelTests.sprites(game.Level), s => !s.IsLegit && s.SetByPlayer == computer.Index);
            }
        }

        [Fact]
        public void TheComputerRemembersDecoysAndMoreAsTimeRunsDownInEveryMatch()
        {
            using (GameDriver game = new GameDriver())
            {
                // Two matches in a row show that MemoryValue starts over at 0.4 after a reset
                // instead of carrying on from the last match.
                for (int match = 0; match < 2; match++)
                {
                    game.StartOnePlayer(1);
                    AIPlayer computer = (AIPlayer)game.Level.PlayerList[1];
                    // The precision of 3 decimal places keeps float rounding of the 0.2 steps from
                    // failing the comparison.
                    Assert.Equal(0.4f, computer.MemoryValue, 3);
                    game.Step(21);
                    Assert.Equal(0.6f, computer.MemoryValue, 3);
                    game.Step(20);
                    Assert.Equal(0.8f, computer.MemoryValue, 3);

                    // Pause, then Reset: back to the title with the match cleared.
                    game.Tap(1, "Start");
                    game.Tap(1, "Down");
                    game.Tap(1, "A");
                    game.Step();
                }

                game.StartOnePlayer(1);
                Player me = game.Level.PlayerList[0];
                AIPlayer opponent = (AIPlayer)game.Level.PlayerList[1];
                // With MemoryValue at 1, the human's A tap with 100 points pays for a decoy, which
                // the computer should note at once.
                opponent.MemoryValue = 1f;
                me.PointsAvailable = 100;
                game.Tap(1, "A");
                List<int> memory = GameDriver.Private<List<int>>(opponent, typeof(AIPlayer), "decoyMemory");
                // decoyMemory is indexed by the same quarter number as LevelBin, so the count
                // where the human stands shows the decoy was recorded there.
                Assert.True(memory[me.LevelBin] >= 20);
            }
        }
    }
}
