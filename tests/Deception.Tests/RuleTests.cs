/*
 * Checks game rules directly on the objects instead of by playing. It covers the beam's angle and
 * range tests, the turned-box overlap test, decoy costs and point bursts, and how crystal points
 * move between quarters. The level tests build a bare Level from the driver's Content, so only the
 * sprites they add are present.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace Deception.Tests
{
    public class RuleTests
    {
        [Fact]
        public void J14_BeamAnswersForItsAngleAndRange()
        {
            Beam up = new Beam();
            up.Position = new Vector2(100, 100);
            // Rotation 0 points the beam up the screen. The box straight above is inside the
            // angle, while one far to the right or below is not, and one about 700 above is out of
            // range.
            up.Rotation = 0;
            Assert.True(up.RectangleWithinAngle(new Rectangle(95, 0, 10, 10)));
            Assert.False(up.RectangleWithinAngle(new Rectangle(200, 0, 10, 10)));
            Assert.False(up.RectangleWithinAngle(new Rectangle(95, 200, 10, 10)));
            Assert.True(up.RectangleWithinDistance(new Rectangle(95, 0, 10, 10)));
            Assert.False(up.RectangleWithinDistance(new Rectangle(95, -600, 10, 10)));

            Beam right = new Beam();
            right.Position = new Vector2(100, 100);
            // Rotation PiOver2 turns the beam to point right, so the box to the right is now
            // inside and the one above is not.
            right.Rotation = MathHelper.PiOver2;
            Assert.True(right.RectangleWithinAngle(new Rectangle(200, 95, 10, 10)));
            Assert.False(right.RectangleWithinAngle(new Rectangle(95, 0, 10, 10)));
        }

        [Fact]
        public void TurnedBoxMissesAndTouchesWhereTheUnturnedOneWouldNot()
        {
            // The box spans 50 to 150 across and 90 to 110 down, centred on (100, 100); unturned,
            // it covers the box beside it at x 130 but not the one below at y 130.
            RotatedRectangle box = new RotatedRectangle(new Rectangle(50, 90, 100, 20), 0);
            Rectangle beside = new Rectangle(130, 95, 10, 10);
            Rectangle below = new Rectangle(95, 130, 10, 10);
            Assert.True(box.Intersects(beside));
            Assert.False(box.Intersects(below));

            // Turned a quarter about its centre, it spans 90 to 110 across and 50 to 150 down, so
            // the two answers swap.
            box.Rotation = MathHelper.PiOver2;
            Assert.False(box.Intersects(beside));
            Assert.True(box.Intersects(below));
            Assert.True(box.Intersects(new RotatedRectangle(below, MathHelper.PiOver4)));
            // The square at (140, 140) turned 45° reaches about 7.1 from its centre (145, 145),
            // only to about 137.9, well past the box's edge at 110.
            Assert.False(box.Intersects(new RotatedRectangle(new Rectangle(140, 140, 10, 10), MathHelper.PiOver4)));
        }

        [Fact]
        public void DecoysNeedStrictlyMoreThanTheirCostAndLostPointsBurstOutAsCrystals()
        {
            using (GameDriver game = new GameDriver())
            {
                Level level = new Level(game.Content);
                level.setFirstPlayer(PlayerIndex.One, false);
                Player player = level.PlayerList[0];

                // The large decoy costs 60 but needs more: 60 points drop nothing, 61 drop it and
                // leave 1, and 15 drop no medium decoy, so one sprite exists.
                player.PointsAvailable = 60;
                player.DropLargeSprite(300, 300);
                Assert.Equal(60, player.PointsAvailable);
                player.PointsAvailable = 61;
                player.DropLargeSprite(300, 300);
                Assert.Equal(1, player.PointsAvailable);
                player.PointsAvailable = 15;
                player.DropMediumSprite(300, 300);
                Assert.Equal(15, player.PointsAvailable);
                Assert.Single(LevelTests.sprites(level));

                int before = LevelTests.binTotal(level);
                player.PointsAvailable = 47;
                // Losing more than is held stops at zero. The 47 points lost come back as new
                // crystals worth 1, 5 or 20, such as 20 + 20 + 5 + 1 + 1, adding 47 to the
                // quarters' total.
                player.LosePoints(200);
                Assert.Equal(0, player.PointsAvailable);
                Assert.Equal(before + 47, LevelTests.binTotal(level));
                // Skip(1) leaves out the large decoy dropped earlier, the first sprite in the
                // list.
                var lost = LevelTests.sprites(level).Skip(1).ToList();
                Assert.All(lost, s => Assert.Contains(s.PointValue, new[] { 1, 5, 20 }));
                Assert.Equal(47, lost.Sum(s => s.PointValue));
            }
        }

        [Fact]
        public void CrystalsCarryTheirPointsBetweenQuartersAndBadBinsAnswerMinusOne()
        {
            using (GameDriver game = new GameDriver())
            {
                Level level = new Level(game.Content);
                LargeSprite crystal = new LargeSprite(level, 600, 200);
                level.addLargeSprite(crystal);
                // At (600, 200) the crystal's 20 points count in quarter 0.
                Assert.Equal(20, level.getSpritesForBin(0));

                // Drifting away from its target carries it right, over the middle of the screen.
                crystal.TargetPosition = new Vector2(580, 200);
                for (int tick = 0; tick < 20; tick++)
                {
                    crystal.Update(tick, 1);
                }
                // Once the crystal is past the middle, 640 of the 1280 width, its 20 points leave
                // quarter 0 and count in quarter 1; indices outside 0 to 3 answer -1.
                Assert.True(crystal.Position.X > 650);
                Assert.Equal(0, level.getSpritesForBin(0));
                Assert.Equal(20, level.getSpritesForBin(1));
                Assert.Equal(-1, level.getSpritesForBin(-1));
                Assert.Equal(-1, level.getSpritesForBin(4));
            }
        }
    }
}
