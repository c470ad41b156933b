using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace Deception
{
    public class AIPlayer : Player
    {

        /// <summary>
        /// Ticks between score checks. It is also used as the initial anger range and as a 50-pixel
        /// inset inside bins in findNewDestination.
        /// </summary>
        private const int SCORE_CHECK_UPDATE = 50;
        /// <summary>
        /// Ticks between rolls to decide whether to drop a decoy.
        /// </summary>
        private const int DECOY_ROLL_DELAY = 100;
        /// <summary>
        /// Kept in the range 0 to 1 and used as the chance of dropping a decoy on each roll.
        /// </summary>
        private float angerLevel;

        //Variables to adjust the effects of different actions
        private float decoyAngerIncrease = .25f;
        private float dropLargeDecoyDecrease = .25f;
        private float dropMediumDecoyDecrease = .15f;
        /// <summary>
        /// Chance, from 0 to 1, of remembering the opponent's bin when it drops a decoy. It is set
        /// from outside through MemoryValue.
        /// </summary>
        private float opponentDecoyMemory;

        private int scoreNormalization = 100;

        private float timeForScoreObservation = 2.0f;
        //Timers for the anger update and the decoy roll
        private int timeForNextAngerUpdate;
        private int timeForNextDecoyRoll;

        //latches to determine if the AI has been hit by a decoy, only punish AI once
        private bool decoyHitLatch;
        private bool decoyReleaseLatch;

        private Vector2 destinationPoint;

        private bool reachedDestinationFlag = true;

        private Random randomNumberGenerator;

        /// <summary>
        /// One entry per level bin. A higher value makes the bin less attractive when choosing a
        /// destination.
        /// </summary>
        private List<int> decoyMemory = new List<int>();

        public float MemoryValue
        {
            get { return opponentDecoyMemory; }
            set { opponentDecoyMemory = value; }
        }
        public AIPlayer(Level gameLevel, PlayerIndex playerNum, PlayerColor color)
            : base(gameLevel, playerNum, color)
        {
            randomNumberGenerator = new Random();
            destinationPoint = new Vector2();
            timeForNextAngerUpdate = SCORE_CHECK_UPDATE;
            timeForNextDecoyRoll = DECOY_ROLL_DELAY;
            // Starting anger is 0.00 to 0.49.
            angerLevel = randomNumberGenerator.Next(0, SCORE_CHECK_UPDATE) / 100f;
            // Built after the base constructor, so Init has already run by this point.
            for (int i = 0; i < level.LevelLocationBins.Count; i++)
            {
                decoyMemory.Add(0);
            }
        }

        public override void Update(int totalTicks, int tickIncrement)
        {
            // The AI does nothing while the game is stopped, including freeze countdown.
            if (!level.GameRunning)
            {
                return;
            }
            // While frozen, the AI only shakes and counts down, then skips the rest of the update.
            if (isFrozen)
            {
                freezeLength -= tickIncrement;
                shakeFrozenPlayer();
                if (freezeLength <= 0)
                {
                    UnFreezePlayer();
                }
                return;
            }
            else
            {
                //Check the anger level
                UpdateAnger(totalTicks, tickIncrement);

                //Check if hit with opponents decoy, if so add to memory
                for (int i = 0; i < level.PlayerList.Count; i++)
                {
                    Player player = level.PlayerList[i];

                    if (player.Index != Index)
                    {
                        // When an opponent becomes frozen, that opponent's bin is made more
                        // attractive by 20. The latch makes this happen once per freeze, and it is
                        // released when the opponent thaws.
                        if (player.IsFrozen && !decoyHitLatch)
                        {
                            decoyMemory[player.LevelBin] -= 20;
                            decoyHitLatch = true;

                        }
                        else if (!player.IsFrozen && decoyHitLatch)
                        {
                            decoyHitLatch = false;
                        }

                    }
                }

                //Determine if decoy should be dropped from anger level
                timeForNextDecoyRoll -= tickIncrement;
                // Every 100 ticks, a decoy is dropped with probability equal to angerLevel.
                if (timeForNextDecoyRoll <= 0)
                {
                    float randomAngerValue = (float)randomNumberGenerator.NextDouble();
                    if (angerLevel > randomAngerValue)
                    {
                        //50/50 on dropping large or medium decoy
                        if (randomNumberGenerator.Next(0, 2) >= 1 && PointsAvailable >= 60)
                        {
                            //drop level 2 decoy
                            DropLargeSprite(mpos.X, mpos.Y);
                            // Dropping a decoy calms the AI. Its own bin is marked less
                            // attractive, since the decoy is not worth collecting.
                            angerLevel -= dropLargeDecoyDecrease;
                            decoyMemory[LevelBin] += 20;
                        }
                        else if (PointsAvailable >= 15)
                        {
                            //drop level 1 decoy
                            DropMediumSprite(mpos.X, mpos.Y);
                            angerLevel -= dropMediumDecoyDecrease;
                            decoyMemory[LevelBin] += 5;
                        }
                    }
                    timeForNextDecoyRoll = DECOY_ROLL_DELAY;
                }

                updateStage();

                //Determine where to go next if time has elapsed
                if (reachedDestinationFlag)
                {
                    //Find the bin with the most amount of sprites
                    int max = int.MinValue;
                    int maxIndex = -1;
                    for (int i = 0; i < level.LevelLocationBins.Count; i++)
                    {
                        // Score is the sprite count minus memory. The >= sends ties to the
                        // highest-numbered bin.
                        int sumScore = level.getSpritesForBin(i) - decoyMemory[i];
                        if (sumScore >= max)
                        {
                            max = sumScore;
                            maxIndex = i;
                        }
                    }
                    destinationPoint = findNewDestination(maxIndex);
                    reachedDestinationFlag = false;
                }
                // Arrival counts as within 5 pixels. The AI then waits until the next update to
                // pick a new target.
                if (Vector2.Distance(mpos, destinationPoint) < 5)
                {
                    reachedDestinationFlag = true;
                    return;
                }

                //Calculate Unit vector for change in destination
                Vector2 posDifference = Vector2.Subtract(mpos, destinationPoint);
                // mpos - destination points away from the target. Negating X here and Y inside
                // UpdatePosition reverses both, so the AI moves toward it. Normalising keeps both
                // components within -1 to 1.
                Vector2 unitVector = Vector2.Normalize(posDifference);

                //Had to flip the x or else the AI moved backwards away from destination
                unitVector.X = unitVector.X * -1;

                //Updates the movement and orientation
                UpdatePosition(unitVector.X, unitVector.Y);
                // The same vector gives a heading that faces the direction of travel.
                SetOrientation(unitVector.X, unitVector.Y);

                //If the movement was blocked, then choose a new destination
                if (isHittingWall)
                {
                    // A blocked move triggers a new target next update, so the AI does not press
                    // against a wall.
                    reachedDestinationFlag = true;
                }

                //Update the beam supplies
                for (int i = 0; i < SensorBeams.Count; i++)
                {
                    SensorBeams[i].Position = mpos;
                    SensorBeams[i].Rotation = mrot;
                    SensorBeams[i].OreSupply = 0;
                }
            }
        }
        /// <summary>
        /// Method to find new destination
        /// </summary>
        /// <param name="bin"></param>
        /// <returns></returns>
        private Vector2 findNewDestination(int bin)
        {
            // Prefers a large sprite in the bin, then a medium one, then a random point.
            LargeSprite found = level.getRandomLargeSprite(bin, Index);
            if (found != null)
            {
                return found.Position;
            }

            MediumSprite medFound = level.getRandomMediumSprite(bin, Index);
            if (medFound != null)
            {
                return medFound.Position;
            }

            Rectangle binRect = level.LevelLocationBins[bin];
            // The random point is inset 50 pixels from each side of the bin. The bin must be at
            // least 100 pixels wide and high, or Random.Next receives min greater than max.
            return new Vector2(
                randomNumberGenerator.Next(binRect.X + SCORE_CHECK_UPDATE, binRect.X + binRect.Width - SCORE_CHECK_UPDATE),
                randomNumberGenerator.Next(binRect.Y + SCORE_CHECK_UPDATE, binRect.Y + binRect.Height - SCORE_CHECK_UPDATE)
                );
        }

        /// <summary>
        /// Method for updating the anger level
        /// </summary>
        /// <param name="totalTicks"></param>
        /// <param name="tickIncrement"></param>
        private void UpdateAnger(int totalTicks, int tickIncrement)
        {
            //Check in case the player dropped a decoy
            if (DecoyDroppedByOpponent)
            {

                // The opponent's bin may be remembered before the flag is cleared. Each opponent
                // decoy also raises anger by 0.25.
                updateDecoyRecognition(totalTicks);

                angerLevel += decoyAngerIncrease;
                DecoyDroppedByOpponent = false;
            }

            //Update every x seconds to analyze score changes
            timeForNextAngerUpdate -= tickIncrement;
            if (timeForNextAngerUpdate <= 0)
            {
                int myScoreNow = 0;
                int opponentScoreNow = 0;


                for (int i = 0; i < level.PlayerList.Count; i++)
                {
                    // With several other players, only the last one in the list is compared.
                    if (level.PlayerList[i].Index != Index)
                    {
                        opponentScoreNow = level.PlayerList[i].PointsAvailable;
                    }
                }

                myScoreNow = PointsAvailable;
                int humanPerformance = myScoreNow - opponentScoreNow;
                // The score gap is scaled by 100 and clamped to -1 to 1. A lead of 50 gives 0.5.
                double normalValue = (double)humanPerformance / scoreNormalization;

                if (normalValue < -1.0)
                {
                    normalValue = -1.0;
                }
                else if (normalValue > 1.0)
                {
                    normalValue = 1.0;
                }

                //Sigmoid function to smooth up and down mouvements
                double sigMoidVal = 1.0 / (1.0 + Math.Exp(-1.0 * normalValue));
                if (sigMoidVal < .5)
                {
                    angerLevel -= (float)(.5 - sigMoidVal);
                }
                else
                {
                    angerLevel += (float)(sigMoidVal - .5);
                }

                timeForNextAngerUpdate = SCORE_CHECK_UPDATE;
            }

            // Clamped to 0 to 1, so it works directly as a probability against NextDouble.
            if (angerLevel < 0f)
            {
                angerLevel = 0f;
            }
            else if (angerLevel > 1f)
            {
                angerLevel = 1f;
            }
        }

        /// <summary>
        /// Updates the bins where opponent has dropped decoys
        /// </summary>
        /// <param name="totalTicks"></param>
        private void updateDecoyRecognition(int totalTicks)
        {
            float randomMemoryValue = (float)randomNumberGenerator.NextDouble();

            // Remembering is random, with probability MemoryValue. The opponent's current bin is
            // raised by 20, making it less attractive.
            if (opponentDecoyMemory > randomMemoryValue)
            {
                for (int j = 0; j < level.PlayerList.Count; j++)
                {
                    Player opponent = level.PlayerList[j];

                    if (opponent.Index != Index)
                    {
                        decoyMemory[opponent.LevelBin] += 20;
                    }
                }
            }

        }

        /// <summary>
        /// Freezes player, but also resets rotation limits so it can move
        /// </summary>
        /// <param name="timeLength"></param>
        /// <param name="vibeStrength"></param>
        public override void FreezePlayer(int timeLength, float vibeStrength)
        {
            // Same as the base freeze, but the controller is never vibrated.
            isFrozen = true;
            freezeLength = timeLength;
            freezeRot = mrot;
            shakeToRight = true;
            shakeRotLimit = freezeRot + shakeRotRange;
            shakeRotLimit = normalizeRot(shakeRotLimit);
        }


    }
}
