using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Deception
{
    /// <summary>
    /// Runs one timed round. It owns the sprites, the players, the per-quadrant point totals and
    /// the result screen. Input that dismisses the result screen is polled in Draw, not Update.
    /// </summary>
    public class Level : IDisposable
    {
        public struct PortalPair
        {
            public Rectangle A;
            public Rectangle B;
        }

        /// <summary>
        /// ResetLevel restores timeRemaining to this value.
        /// </summary>
        TimeSpan defaultTime = TimeSpan.FromMinutes(1.0);
        private TimeSpan timeRemaining;
        private List<Sprite> allSprites = new List<Sprite>();
        private List<Player> allPlayers = new List<Player>();
        private ContentManager content;
        private bool singlePlayerGameFlag;
        private bool worldWrapFlag;
        private Random randomNumber = new Random();
        /// <summary>
        /// Static initializers run once, when Level is first used, so these keep the Game1 sizes
        /// from that moment. The 50-pixel trim is the right and bottom margin for spawns and bins.
        /// </summary>
        public static int MAX_GAME_WIDTH = Game1.GameWidth - 50;
        public static int MAX_GAME_HEIGHT = Game1.GameHeight - 50;

        private Texture2D bgImage;
        private Texture2D fgImage;
        private Song levelmusic;
        private float levelMusicVolume;
        private bool musicRepeatingFlag;
        private SoundEffect endLevelSound;

        /// <summary>
        /// Each flag lets updateAIMemory apply its boost only once.
        /// </summary>
        bool aiMemBoostOne = false;
        bool aiMemBoostTwo = false;

        private Texture2D winScreenPlayerOne;
        private Texture2D winScreenPlayerTwo;
        private Texture2D youWinScreen;
        private Texture2D youLoseScreen;
        private Texture2D tieScreen;

        private Rectangle singlePlayerWinRectangle;
        private Rectangle multiPlayerWinRectangle;
        private Rectangle loseRectangle;
        private Rectangle tieRectangle;

        private PlayerIndex winner;
        private bool tieGameFlag = false;
        /// <summary>
        /// Spawn timers count ticks, one per Update call, not seconds.
        /// </summary>
        private int tickIncrement = 1;
        private int totalTicks = 0;
        /// <summary>
        /// Ticks left until each tier spawns again. A spawn happens once the value drops below
        /// zero.
        /// </summary>
        private double newSmallSpriteTime;
        private double newMediumSpriteTime;
        private double newLargeSpriteTime;
        private bool readyToEndLevel;
        /// <summary>
        /// Set while a human holds A on the result screen. The level only reports ended after that
        /// button is released.
        /// </summary>
        private bool endLevelLatch;
        private bool isGameRunning = true;
        private List<Rectangle> walls = new List<Rectangle>();
        private List<PortalPair> portals = new List<PortalPair>();

        private Player playerOne = null;
        private Player playerTwo = null;
        private PlayerIndex playerOneIndexValue;
        private PlayerIndex playerTwoIndexValue;

        private List<Rectangle> gameLevelBins = new List<Rectangle>();
        /// <summary>
        /// Parallel to gameLevelBins. Entry i is the sum of PointValue over the sprites in bin i,
        /// not a sprite count.
        /// </summary>
        private List<int> spriteCountPerBin = new List<int>();

        /// <summary>
        /// Properties to do things! :D
        /// </summary>

        public TimeSpan TimeRemaining
        {
            get { return timeRemaining; }
        }

        public ContentManager Content
        {
            get { return content; }
        }

        public List<Player> PlayerList
        {
            get { return allPlayers; }
        }

        /// <summary>
        /// Indicates if the game being played try is a single or multplayer game.
        /// <value> True, if the game is single player.</value>
        /// </summary>
        public bool IsSinglePlayerGame
        {
            get { return singlePlayerGameFlag; }
            set { singlePlayerGameFlag = value; }
        }       
        
        public List<Rectangle> Walls
        {
            get { return walls; }
            set { walls = value; }
        }

        public List<PortalPair> Portals
        {
            get { return portals; }
            set { portals = value; }
        }

        public bool WorldWrap
        {
            get { return worldWrapFlag; }
            set { worldWrapFlag = value; }
        } 

        public Texture2D BackgroundImage
        {
            get { return bgImage; }
            set { bgImage = value; }
        }

        public Texture2D ForegroundImage
        {
            get { return fgImage; }
            set { fgImage = value; }
        }


        public Song LevelMusic
        {
            get { return levelmusic; }
            set { levelmusic = value; }
        }

        public float MusicVolume
        {
            get { return levelMusicVolume; }
            set { levelMusicVolume = value; }
        }

        public bool IsMusicRepeating
        {
            get { return musicRepeatingFlag; }
            set { musicRepeatingFlag = value; }
        }

        public PlayerIndex LevelWinner
        {
            get { return winner; }
        }

        public bool IsTieGame
        {
            get { return tieGameFlag; }
        }

        public bool GameRunning
        {
            get { return isGameRunning; }
        }

        public PlayerIndex PlayerOneIndex
        {
            get { return playerOneIndexValue; }
            set { playerOneIndexValue = value; }
        }

        public PlayerIndex PlayerTwoIndex
        {
            get { return playerTwoIndexValue; }
            set { playerTwoIndexValue = value; }
        }

        public List<Rectangle> LevelLocationBins
        {
            get { return gameLevelBins; }
        }


        /// <summary>
        /// The constructor!!! ^_^
        /// </summary>
        public Level(ContentManager manager)
        {
            // Must be set before InitLevelImages, which loads through the Content property.
            this.content = manager;
            timeRemaining = defaultTime;

            playerOne = null;
            playerTwo = null;
            this.PlayerOneIndex = PlayerIndex.One;
            this.PlayerTwoIndex = PlayerIndex.Two;

            // The first small sprite appears on the third tick (1, 0, -1).
            newSmallSpriteTime = 2.0;
            // Random.Next excludes its upper bound, so this gives 50–99 ticks for medium and
            // 200–299 for large.
            newMediumSpriteTime = randomNumber.Next(50, 100);
            newLargeSpriteTime = randomNumber.Next(200, 300);

            this.InitLevelImages();
            this.InitLevelBins();
            
            endLevelSound = Content.Load<SoundEffect>("Sounds/endround");
        }

        /// <summary>
        /// This function creates and initializes all of the level images.
        /// </summary>
        private void InitLevelImages()
        {
            winScreenPlayerOne = Content.Load<Texture2D>("Screens/wintext-player1");
            winScreenPlayerTwo = Content.Load<Texture2D>("Screens/wintext-player2");
            tieScreen = Content.Load<Texture2D>("Screens/wintext-tie");
            youWinScreen = Content.Load<Texture2D>("Screens/wintext-youwin");
            youLoseScreen = Content.Load<Texture2D>("Screens/wintext-youlose");

            // Centres each result image in the playfield. With a width of 1230 and a 400-wide
            // image, x = 615 - 200 = 415.
            int xPos = Level.MAX_GAME_WIDTH / 2 - winScreenPlayerOne.Width / 2;
            int yPos = Level.MAX_GAME_HEIGHT / 2 - winScreenPlayerOne.Height / 2;
            // Player two's text is drawn in this rectangle too, so both win images need the same
            // size to be centred.
            multiPlayerWinRectangle = new Rectangle(xPos, yPos, winScreenPlayerOne.Width, winScreenPlayerOne.Height);
            xPos = Level.MAX_GAME_WIDTH / 2 - youWinScreen.Width / 2;
            yPos = Level.MAX_GAME_HEIGHT / 2 - youWinScreen.Height / 2;
            singlePlayerWinRectangle = new Rectangle(xPos, yPos, youWinScreen.Width, youWinScreen.Height);
            xPos = Level.MAX_GAME_WIDTH / 2 - youLoseScreen.Width / 2;
            yPos = Level.MAX_GAME_HEIGHT / 2 - youLoseScreen.Height / 2;
            loseRectangle = new Rectangle(xPos, yPos, youLoseScreen.Width, youLoseScreen.Height);
            xPos = Level.MAX_GAME_WIDTH / 2 - tieScreen.Width / 2;
            yPos = Level.MAX_GAME_HEIGHT / 2 - tieScreen.Height / 2;
            tieRectangle = new Rectangle(xPos, yPos, tieScreen.Width, tieScreen.Height);
        }

        /// <summary>
        /// This function initializes the level bins for tracking the sprites in each quarter of the level.
        /// </summary>
        private void InitLevelBins()
        {
            // Four quadrants split at half the width and half the height. Each is one pixel
            // narrower and shorter than half, which leaves a one-pixel gap before the next
            // quadrant.
            Rectangle upperLeft = new Rectangle(0, 0, (Level.MAX_GAME_WIDTH / 2) - 1, (Level.MAX_GAME_HEIGHT / 2) - 1);
            Rectangle upperRight = new Rectangle(Level.MAX_GAME_WIDTH / 2, 0, (Level.MAX_GAME_WIDTH / 2) - 1, (Level.MAX_GAME_HEIGHT / 2) - 1);
            Rectangle lowerLeft = new Rectangle(0, (Level.MAX_GAME_HEIGHT / 2), (Level.MAX_GAME_WIDTH / 2) - 1, (Level.MAX_GAME_HEIGHT / 2) - 1);
            Rectangle lowerRight = new Rectangle(Level.MAX_GAME_WIDTH / 2, (Level.MAX_GAME_HEIGHT / 2), (Level.MAX_GAME_WIDTH / 2) - 1, (Level.MAX_GAME_HEIGHT / 2) - 1);

            // Insertion order fixes the indices: 0 upper-left, 1 upper-right, 2 lower-left, 3
            // lower-right.
            this.gameLevelBins.Add(upperLeft);
            this.gameLevelBins.Add(upperRight);
            this.gameLevelBins.Add(lowerLeft);
            this.gameLevelBins.Add(lowerRight);

            // One running total per bin, starting at zero.
            for (int i = 0; i < this.gameLevelBins.Count; i++)
            {
                this.spriteCountPerBin.Add(0);
            }
        }

        #region Member Functions

        /// <summary>
        /// Creates a small sprite at the given position and adds it to the level.
        /// </summary>
        /// <param name="x">The x position of the new sprite.</param>
        /// <param name="y">The y position of the new sprite.</param>
        public void addSmallSprite(float x, float y)
        {
            SmallSprite newSprite = new SmallSprite(this, x, y);
            allSprites.Add(newSprite);

            // LevelBin indexes spriteCountPerBin, so it has to be 0–3 or the list throws
            // ArgumentOutOfRangeException.
            spriteCountPerBin[newSprite.LevelBin] = spriteCountPerBin[newSprite.LevelBin] + newSprite.PointValue;
        }

        /// <summary>
        /// Self-explanatory. Adds a small sprite.
        /// </summary>
        /// <param name="newSprite">The sprite you're about the make be added.</param>
        public void addSmallSprite(SmallSprite newSprite)
        {
            // Same bin bookkeeping as the overload above, for a sprite the caller already built.
            allSprites.Add(newSprite);

            spriteCountPerBin[newSprite.LevelBin] = spriteCountPerBin[newSprite.LevelBin] + newSprite.PointValue;
        }

        /// <summary>
        /// Creates a medium sprite at the given position and adds it to the level.
        /// </summary>
        /// <param name="x">The x position of the new sprite.</param>
        /// <param name="y">The y position of the new sprite.</param>
        public void addMediumSprite(float x, float y)
        {
            MediumSprite newSprite = new MediumSprite(this, x, y);
            allSprites.Add(newSprite);

            spriteCountPerBin[newSprite.LevelBin] = spriteCountPerBin[newSprite.LevelBin] + newSprite.PointValue;
        }

        /// <summary>
        /// Self-explanatory. Adds a medium sprite.
        /// </summary>
        /// <param name="newSprite">The sprite you're about the make be added.</param>
        public void addMediumSprite(MediumSprite newSprite)
        {
            allSprites.Add(newSprite);
            
            spriteCountPerBin[newSprite.LevelBin] = spriteCountPerBin[newSprite.LevelBin] + newSprite.PointValue;
        }

        /// <summary>
        /// Creates a large sprite at the given position and adds it to the level.
        /// </summary>
        /// <param name="x">The x position of the new sprite.</param>
        /// <param name="y">The y position of the new sprite.</param>
        public void addLargeSprite(float x, float y)
        {
            LargeSprite newSprite = new LargeSprite(this, x, y);
            allSprites.Add(newSprite);

            spriteCountPerBin[newSprite.LevelBin] = spriteCountPerBin[newSprite.LevelBin] + newSprite.PointValue;
        }

        /// <summary>
        /// Self-explanatory. Adds a large sprite.
        /// </summary>
        /// <param name="newSprite">The sprite you're about the make be added.</param>
        public void addLargeSprite(LargeSprite newSprite)
        {
            allSprites.Add(newSprite);
            
            spriteCountPerBin[newSprite.LevelBin] = spriteCountPerBin[newSprite.LevelBin] + newSprite.PointValue;
        }

        /// <summary>
        /// This function updates the bins that let us track which portion of the map a sprite is in.
        /// </summary>
        /// <param name="oldBin">The bin that the sprite moved from.</param>
        /// <param name="newBin">The bin that the sprite moved to.</param>
        /// <param name="totalPoints">The total points that the sprite is worth.</param>
        public void updateSpriteBinCount(int oldBin, int newBin, int totalPoints)
        {
            // Moves a sprite's points from one bin to another, so the sum across all bins stays
            // the same.
            this.spriteCountPerBin[oldBin] = this.spriteCountPerBin[oldBin] - totalPoints;
            this.spriteCountPerBin[newBin] = this.spriteCountPerBin[newBin] + totalPoints;
        }

        /// <summary>
        /// This function returns the total sprite points held in a given bin.
        /// </summary>
        /// <param name="bin">The bin that a player wants to know about.</param>
        /// <returns>The sprite points in that bin. If the bin is invalid, then -1 is returned.</returns>
        public int getSpritesForBin(int bin)
        {
            // -1 marks an invalid bin, which callers can tell apart from an empty bin (0).
            if (bin < 0 || bin >= this.spriteCountPerBin.Count)
            {
                return -1;
            }
            return this.spriteCountPerBin[bin];
        }

        /// <summary>
        /// This function finds a large sprite within a certain bin that wasn't set by a particular player.
        /// </summary>
        /// <param name="bin">The bin to look within.</param>
        /// <param name="index">The player requesting the sprite. This sprite will not have been set by that player.</param>
        /// <returns>The requested large sprite, or null if none can be found.</returns>
        public LargeSprite getRandomLargeSprite(int bin, PlayerIndex index)
        {
            for (int i = 0; i < this.allSprites.Count; i++)
            {
                // The tier is recognised by PointValue, not by type. Any other sprite class worth
                // as much would make the cast throw InvalidCastException. The first match in list
                // order is returned.
                if (this.allSprites[i].LevelBin == bin && this.allSprites[i].PointValue == LargeSprite.POINT_VALUE && this.allSprites[i].SetByPlayer != index)
                {
                    return (LargeSprite)(this.allSprites[i]);
                }
            }

            return null;
        }

        /// <summary>
        /// This function finds a medium sprite within a certain bin that wasn't set by a particular player.
        /// </summary>
        /// <param name="bin">The bin to look within.</param>
        /// <param name="index">The player requesting the sprite. This sprite will not have been set by that player.</param>
        /// <returns>The requested medium sprite, or null if none can be found.</returns>
        public MediumSprite getRandomMediumSprite(int bin, PlayerIndex index)
        {
            for (int i = 0; i < this.allSprites.Count; i++)
            {
                // Same rule with the medium tier's PointValue.
                if (this.allSprites[i].LevelBin == bin && this.allSprites[i].PointValue == MediumSprite.POINT_VALUE && this.allSprites[i].SetByPlayer != index)
                {
                    return (MediumSprite)(this.allSprites[i]);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the random number generator in case anyone else in the class needs it.
        /// </summary>
        /// <returns>The level's random number generator.</returns>
        public Random getRandom()
        {
            return randomNumber;
        }

        /// <summary>
        /// This function sets the first player in the game.
        /// </summary>
        /// <param name="index">The index that corresponds to the player.</param>
        /// <param name="isAIPlayer">Determines if the player is an AI.</param>
        public void setFirstPlayer(PlayerIndex index, bool isAIPlayer)
        {
            // Only the first call after construction or ResetLevel takes effect. Later calls are
            // ignored while the player exists.
            if (this.playerOne == null)
            {
                if (isAIPlayer)
                {
                    playerOne = new AIPlayer(this, index, Player.PlayerColor.GOLD);   
                }
                else
                {
                    playerOne = new Player(this, index, Player.PlayerColor.GOLD);  
                }
                
                allPlayers.Add(playerOne);
            }
        }

        /// <summary>
        /// This function sets the second player in the game.
        /// </summary>
        /// <param name="index">The index that corresponds to the player.</param>
        /// <param name="isAIPlayer">Determines if the player is an AI.</param>
        public void setSecondPlayer(PlayerIndex index, bool isAIPlayer)
        {
            if (this.playerTwo == null)
            {
                if (isAIPlayer)
                {
                    // The computer opponent starts at memory 0.4. updateAIMemory raises it to 0.6
                    // below 40 s left and to 0.8 below 20 s.
                    playerTwo = new AIPlayer(this, index, Player.PlayerColor.RED);
                    ((AIPlayer)playerTwo).MemoryValue = 0.4f;
                }
                else
                {
                    playerTwo = new Player(this, index, Player.PlayerColor.RED);   
                }

                // Players are updated and drawn in the order they are added here.
                allPlayers.Add(playerTwo);
            }
        }

        /// <summary>
        /// Plays the gosh darn music! ^_^
        /// </summary>
        public void playMusic()
        {
            MediaPlayer.IsRepeating = this.IsMusicRepeating;
            MediaPlayer.Volume = this.MusicVolume;
            MediaPlayer.Play(this.LevelMusic);
        }

        /// <summary>
        /// Stops the music.
        /// </summary>
        public void stopMusic()
        {
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Allows the game world to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public void Update(GameTime gameTime)
        {
            // Once time runs out, nothing moves or spawns. Draw keeps showing the result screen.
            if (!isGameRunning)
            {
                return;
            }

            // The tick count advances before anything updates, so on the first frame players and
            // sprites see 1.
            totalTicks++;

            // Time drains by elapsed game time, while spawns count ticks, so spawn spacing in
            // seconds follows the update rate.
            timeRemaining -= gameTime.ElapsedGameTime;
            
            foreach (Player curPlayer in allPlayers)
            {
                curPlayer.Update(totalTicks, tickIncrement);
            }

            // Single-player mode requires player two to be an AIPlayer, because updateAIMemory
            // casts to it.
            if (IsSinglePlayerGame)
            {
                this.updateAIMemory();
            }

            for (int i = 0; i < allSprites.Count; i++)
            {
                Sprite currSprite = allSprites[i];

                currSprite.Update(totalTicks, tickIncrement);

                // A dead sprite leaves the list, and its points leave its bin's total, mirroring
                // the add methods.
                if (currSprite.IsDead)
                {
                    allSprites.RemoveAt(i);
                    i--;
                    this.spriteCountPerBin[currSprite.LevelBin] = this.spriteCountPerBin[currSprite.LevelBin] - currSprite.PointValue;
                }
            }

            // After a small-tier reset to 5.0, the next one appears six ticks later (4, 3, 2, 1,
            // 0, -1).
            newSmallSpriteTime -= tickIncrement;
            newMediumSpriteTime -= tickIncrement;
            newLargeSpriteTime -= tickIncrement;

            if (newSmallSpriteTime < 0.0)
            {
                Vector2 pos = this.getRandomPosition();
                this.addSmallSprite(pos.X, pos.Y);
                newSmallSpriteTime = 5.0;
            }

            if (newMediumSpriteTime < 0.0)
            {
                Vector2 pos = this.getRandomPosition();
                this.addMediumSprite(pos.X, pos.Y);
                newMediumSpriteTime = randomNumber.Next(50, 100);
            }

            if (newLargeSpriteTime < 0.0)
            {
                Vector2 pos = this.getRandomPosition();
                this.addLargeSprite(pos.X, pos.Y);
                newLargeSpriteTime = randomNumber.Next(200, 300);
            }

            // Clamped so the shown time never goes below zero. Both players must exist here, since
            // both are used without a null check.
            if (timeRemaining < TimeSpan.Zero)
            {
                timeRemaining = TimeSpan.Zero;
                isGameRunning = false;
                playerOne.SetVibration(0, 0);
                playerTwo.SetVibration(0, 0);
                MediaPlayer.Pause();
                endLevelSound.Play(0.25f, 0.5f, 0f);

                // Determine which player is the winner
                if (playerOne.PointsAvailable > playerTwo.PointsAvailable)
                {
                    winner = playerOne.Index;
                }
                else if (playerTwo.PointsAvailable > playerOne.PointsAvailable)
                {
                    winner = playerTwo.Index;
                }
                else
                {
                    // On a tie, winner keeps whatever value it already had, so showWinScreen must
                    // check tieGameFlag first.
                    tieGameFlag = true;
                }
            }
        }

        /// <summary>
        /// This function boosts the AI's memory as the round's time runs out.
        /// </summary>
        private void updateAIMemory()
        {
            // Boosts add up. If both flags are clear with under 20 s left, both fire in the same
            // call.
            if (this.timeRemaining < TimeSpan.FromSeconds(40) && !aiMemBoostOne && IsSinglePlayerGame)
            {
                aiMemBoostOne = true;
                ((AIPlayer)playerTwo).MemoryValue += 0.2f;
            }

            if (this.timeRemaining < TimeSpan.FromSeconds(20) && !aiMemBoostTwo && IsSinglePlayerGame)
            {
                aiMemBoostTwo = true;
                ((AIPlayer)playerTwo).MemoryValue += 0.2f;
            }
        }

        /// <summary>
        /// Resets the level to its starting value. To be used when restarting the game without exiting the application.
        /// </summary>
        public void ResetLevel()
        {
            // Players are cleared and nulled so setFirstPlayer and setSecondPlayer accept new
            // ones.
            allSprites.Clear();
            allPlayers.Clear();

            playerOne = null;
            playerTwo = null;

            isGameRunning = true;
            readyToEndLevel = false;
            tieGameFlag = false;
            timeRemaining = defaultTime;
            aiMemBoostOne = false;
            aiMemBoostTwo = false;

            // Adding this line for consistency's sake.
            for (int i = 0; i < this.spriteCountPerBin.Count; i++)
            {
                // Totals go back to zero along with the emptied sprite list, so new sprites start
                // from clean bins.
                this.spriteCountPerBin[i] = 0;
            }
        }

        /// <summary>
        /// Returns true if the level can be ended.
        /// </summary>
        public bool isLevelEnded()
        {
            // Both are needed, and readyToEndLevel only turns true on the result screen, after the
            // game has stopped.
            return readyToEndLevel && !isGameRunning;
        }

        /// <summary>
        /// Finds the bin whose center is closest to the given point.
        /// </summary>
        /// <param name="pt">The point to check.</param>
        /// <returns>The index of the closest bin, or -1 if there are no bins.</returns>
        public int GetClosestBin(Vector2 pt)
        {
            int closeIndex = -1;
            float closestDist = float.MaxValue;

            for (int i = 0; i < LevelLocationBins.Count; i++)
            {
                float curDist = Vector2.Distance(pt, new Vector2(LevelLocationBins[i].Center.X, LevelLocationBins[i].Center.Y));

                // The strict comparison keeps the lower index when two centres are equally close.
                if (curDist < closestDist)
                {
                    closestDist = curDist;
                    closeIndex = i;
                }
            }

            return closeIndex;
        }

        /// <summary>
        /// Creates a random position within our drawable game boundaries.
        /// </summary>
        /// <returns>The Vector2 position of the new sprite.</returns>
        Vector2 getRandomPosition()
        {
            // Random.Next's upper bound is exclusive, giving 100 to MAX_GAME_WIDTH - 1. The MAX
            // values must be at least 100, or Next throws ArgumentOutOfRangeException.
            float xPos = randomNumber.Next(100, Level.MAX_GAME_WIDTH);
            float yPos = randomNumber.Next(100, Level.MAX_GAME_HEIGHT);

            return new Vector2(xPos, yPos);
        }

        /// <summary>
        /// Draws the game on the level.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch used to draw the level.</param>
        public void Draw(GameTime gameTime, Rectangle screenRect, SpriteBatch spriteBatch, GraphicsDeviceManager graphics)
        {
            // Drawn back to front: background, sprites, players, the optional foreground, then the
            // result text on top.
            graphics.GraphicsDevice.Clear(Color.White);

            spriteBatch.Draw(BackgroundImage, screenRect, Color.White);

            foreach (Sprite curSprite in allSprites)
            {
                curSprite.Draw(gameTime, spriteBatch, graphics);
            }
            foreach (Player curPlayer in allPlayers)
            {
                curPlayer.Draw(gameTime, spriteBatch, graphics);
            }

            if (ForegroundImage != null)
            {
                spriteBatch.Draw(ForegroundImage, screenRect, Color.White);
            }

            if (!isGameRunning)
            {
                showWinScreen(spriteBatch);
            }
        }

        private void showWinScreen(SpriteBatch spriteBatch)
        {
            // Tie is checked first, because winner is not updated on a tie.
            if (this.tieGameFlag)
            {
                spriteBatch.Draw(tieScreen, tieRectangle, Color.White);
            }
            else if (winner == this.PlayerOneIndex && this.IsSinglePlayerGame)
            {
                spriteBatch.Draw(youWinScreen, singlePlayerWinRectangle, Color.White);
            }
            else if (winner == this.PlayerOneIndex && !this.IsSinglePlayerGame)
            {
                spriteBatch.Draw(winScreenPlayerOne, multiPlayerWinRectangle, Color.White);
            }
            else if (winner == this.PlayerTwoIndex && this.IsSinglePlayerGame)
            {
                spriteBatch.Draw(youLoseScreen, loseRectangle, Color.White);
            }
            else if (winner == this.PlayerTwoIndex && !this.IsSinglePlayerGame)
            {
                spriteBatch.Draw(winScreenPlayerTwo, multiPlayerWinRectangle, Color.White);
            }

            // Only human controllers count here. AI players never set the latch.
            if ((GamePad.GetState(this.playerOne.Index).Buttons.A == ButtonState.Pressed &&
                !(this.playerOne is AIPlayer)) ||
                (GamePad.GetState(this.playerTwo.Index).Buttons.A == ButtonState.Pressed &&
                !(this.playerTwo is AIPlayer)))
            {
                this.endLevelLatch = true;
            }

            // Ends only on release: A must have been pressed, and every human's A must now be up.
            // AI players count as released.
            if (((GamePad.GetState(this.playerOne.Index).Buttons.A == ButtonState.Released &&
                !(this.playerOne is AIPlayer)) || this.playerOne is AIPlayer )&&
                ((GamePad.GetState(this.playerTwo.Index).Buttons.A == ButtonState.Released &&
                !(this.playerTwo is AIPlayer)) || this.playerTwo is AIPlayer))
            {
                if (endLevelLatch)
                {
                    endLevelLatch = false;
                    readyToEndLevel = true;
                }
            }
        }

        public void removeSprite(Sprite thisSprite)
        {
            allSprites.Remove(thisSprite);
        }

        public void Dispose()
        {
            // Unload releases every asset loaded through this ContentManager, including the
            // textures and sounds the sprites loaded via Level.Content.
            Content.Unload();
        }
        #endregion
    }
}
