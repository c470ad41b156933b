/*
 * Runs a match as a series of levels and keeps the score between them. The constructor builds the
 * level list and end screens, then resets the match state. Update starts the next level whenever
 * none is playing and advances it. When the level stops running, Update credits its winner once,
 * and on level end it decides whether the match is over. Once a match winner or tie is recorded,
 * Update stops and Draw shows the end screen, which waits for an A press and release before
 * raising GameOver. Callers set PlayerOneIndex, PlayerTwoIndex and IsPlayerTwoAI before a match,
 * and ResetGame starts a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Deception
{
    public class LevelManager : IDisposable
    {
        private ContentManager content;
        /// <summary>
        /// Levels are played in list order, and levelCount indexes the next one to start.
        /// </summary>
        private List<Level> allLevels = new List<Level>();

        private Texture2D winScreenPlayerOne;
        private Texture2D winScreenPlayerTwo;
        private Texture2D youWinScreen;
        private Texture2D youLoseScreen;
        private Texture2D tieScreen;

        private Song gamemusic;

        double loadPercent;

        /// <summary>
        /// These are per-match level wins. A tied level credits both players, so a tie never
        /// changes the lead.
        /// </summary>
        double playerOneWinTotal;
        double playerTwoWinTotal;
        /// <summary>
        /// At most one of these is set when the match ends. Any of them being true freezes Update
        /// and switches Draw to the end screen.
        /// </summary>
        bool playerOneWins;
        bool playerTwoWins;
        bool tieGame;

        PlayerIndex playerOneIndexValue;
        PlayerIndex playerTwoIndexValue;

        /// <summary>
        /// This is the lead in level wins that ends the match early. It is derived from the level
        /// count in InitLevels.
        /// </summary>
        double victoryTotal;

        int levelCount;

        /// <summary>
        /// Makes sure a stopped level's result is counted once: it is set when a level starts and
        /// cleared after the score is read.
        /// </summary>
        bool readScoreLatch = true;

        Level currentLevel;

        bool isGameOver;
		/// <summary>
		/// Armed by an A press on the end screen and consumed on release, so GameOver only rises
		/// after a full press and release.
		/// </summary>
		bool gameOverLatch;
        bool isLevelPlaying;
        TimeSpan timeRemaining;

        public List<Player> PlayerList;

        bool playerTwoAIFlag;

        public ContentManager Content
        {
            get { return content; }
        }

        /// <summary>
        /// Reads the current level's song, so it throws a NullReferenceException if read before
        /// Update has started the first level.
        /// </summary>
        public Song GameMusic
        {
            get { return currentLevel.LevelMusic; }
        }

        public double LoadProgress
        {
            get { return loadPercent; }
        }

        /// <summary>
        /// The totals count whole levels won, and a tied level counts for both players.
        /// </summary>
        public double PlayerOneWins
        {
            get { return Math.Ceiling(playerOneWinTotal); }
        }

        public double PlayerTwoWins
        {
            get { return Math.Ceiling(playerTwoWinTotal); }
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

        public Level GetLevel { get { return currentLevel; } }

        public bool GameOver
        {
            get { return isGameOver; }
        }

        public bool LevelInSession
        {
            get { return isLevelPlaying; }
        }

        public TimeSpan TimeRemainingInLevel
        {
            get { return timeRemaining; }
        }

        public bool IsPlayerTwoAI
        {
            get { return playerTwoAIFlag; }
            set { playerTwoAIFlag = value; }
        }

        /// <summary>
        /// currentLevel is still null here, so ResetGame skips the level reset and the first Update
        /// starts the first level. ResetGame turns the AI flag off, and the pad indices default to
        /// One and Two afterwards.
        /// </summary>
        public LevelManager( ContentManager manager )
        {            
            content = manager;
            InitLevels(manager);
            InitEndGameImages();
            ResetGame();
            IsPlayerTwoAI = false;
            PlayerOneIndex = PlayerIndex.One;
            PlayerTwoIndex = PlayerIndex.Two;
        }

        private void InitLevels( ContentManager manager )
        {

            Song gamemusic = content.Load<Song>("Sounds/music");
            Song gamemusic2 = content.Load<Song>("Sounds/music2");
            /* 
             * Working Demo Level
             */
            Level workingLevel = new Level(manager);

            workingLevel.ForegroundImage = workingLevel.Content.Load<Texture2D>("Backgrounds/newFG2");
            workingLevel.BackgroundImage = workingLevel.Content.Load<Texture2D>("Backgrounds/BG2");
            // Four 37-pixel bars border a 1280x720 playfield. The top and bottom bars span the
            // full width and the side bars the full height; for example, the right bar starts at x
            // = 1243 so it ends at 1280.
            workingLevel.Walls.Add( new Rectangle( 0, 0, 1280, 37 ) );
            workingLevel.Walls.Add( new Rectangle( 1243, 0, 37, 720 ) );
            workingLevel.Walls.Add( new Rectangle( 0, 0, 37, 720 ) );
            workingLevel.Walls.Add( new Rectangle( 0, 683, 1280, 37 ) );
            workingLevel.LevelMusic = gamemusic;
            workingLevel.MusicVolume = 0.25f;
            workingLevel.IsMusicRepeating = true;
            allLevels.Add( workingLevel );

            /* 
             * Real Working Level
             */
            Level determinationLevel = new Level(manager);

            determinationLevel.BackgroundImage = Content.Load<Texture2D>("Backgrounds/BG");
            determinationLevel.ForegroundImage = Content.Load<Texture2D>("Backgrounds/FG");
            determinationLevel.Walls.Add(new Rectangle(0, 0, 202, 56));
            determinationLevel.Walls.Add(new Rectangle(480, 0, 333, 28));
            determinationLevel.Walls.Add(new Rectangle(1075, 0, 205, 30));
            determinationLevel.Walls.Add(new Rectangle(1245, 71, 175, 233));
            determinationLevel.Walls.Add(new Rectangle(1245, 448, 175, 272));
            determinationLevel.Walls.Add(new Rectangle(912, 675, 368, 44));
            determinationLevel.Walls.Add(new Rectangle(398, 680, 221, 40));
            determinationLevel.Walls.Add(new Rectangle(0, 496, 18, 224));
            determinationLevel.Walls.Add(new Rectangle(0, 0, 24, 139));

            // Each portal pair links rectangle A to rectangle B. Several reach past the 1280x720
            // frame, such as this A starting at y = -50 and this B ending at y = 659 + 121 = 780.
            Level.PortalPair topLeftTeleporter;
            topLeftTeleporter.A = new Rectangle(202, -50, 278, 106);
            topLeftTeleporter.B = new Rectangle(623, 659, 290, 121);
            determinationLevel.Portals.Add(topLeftTeleporter);

            Level.PortalPair topRightTeleporter;
            topRightTeleporter.A = new Rectangle(812, -50, 261, 106);
            topRightTeleporter.B = new Rectangle(56, 659, 342, 121);
            determinationLevel.Portals.Add(topRightTeleporter);

            Level.PortalPair rightTeleporter;
            rightTeleporter.A = new Rectangle(1223, 309, 87, 143);
            rightTeleporter.B = new Rectangle(-50, 139, 128, 357);
            determinationLevel.Portals.Add(rightTeleporter);

            determinationLevel.LevelMusic = gamemusic;
            determinationLevel.MusicVolume = 0.25f;
            determinationLevel.IsMusicRepeating = true;
            allLevels.Add(determinationLevel);

            /* 
             * Wrap Level
             */

            Level wrapAround = new Level(manager);

            // This level adds no walls or portals and turns on WorldWrap instead.
            wrapAround.BackgroundImage = Content.Load<Texture2D>("Backgrounds/BG3");
            wrapAround.WorldWrap = true;
            wrapAround.LevelMusic = gamemusic2;
			wrapAround.MusicVolume = 0.2f;
            wrapAround.IsMusicRepeating = true;
            allLevels.Add(wrapAround);

            // This is integer division: with the three levels added here, 3 / 2 = 1, so
            // victoryTotal is 2. A two-level lead therefore ends the match before the last level
            // is played.
            victoryTotal = (allLevels.Count / 2) + 1;
        }

        private void InitEndGameImages()
        {
            this.winScreenPlayerOne = Content.Load<Texture2D>("Screens/player1winscreen");
            this.winScreenPlayerTwo = Content.Load<Texture2D>("Screens/player2winscreen");
            this.youWinScreen = Content.Load<Texture2D>("Screens/youwin-winscreen");
            this.youLoseScreen = Content.Load<Texture2D>("Screens/youlose-winscreen");
            this.tieScreen = Content.Load<Texture2D>("Screens/tiescreen");
        }

        /// <summary>
        /// Resets the active level and all match scores and flags, and turns the AI flag off, so
        /// callers must set IsPlayerTwoAI again after a reset. With levelCount back at 0, the next
        /// Update replaces currentLevel with the first level.
        /// </summary>
        public void ResetGame()
        {
            if( currentLevel != null )
            {
                currentLevel.ResetLevel();
            }
            
            levelCount = 0;

            playerOneWins = playerTwoWins = tieGame = false;

            playerOneWinTotal = playerTwoWinTotal = 0;

            isGameOver = false;
            isLevelPlaying = false;
            readScoreLatch = true;
            IsPlayerTwoAI = false;
        }

        public void Update(GameTime gameTime)
        {
            // After the match is decided nothing more is updated; only ResetGame clears the win
            // flags.
            if( isWinScreenShowing() ) return;

            // Starts the next level when the previous one has ended, the match is still undecided
            // and levels remain.
            if( isLevelPlaying == false && isWinConditionMet() == false && levelCount != allLevels.Count )
            {
                if( currentLevel != null )
                {
                    // The outgoing level is reset before the next one takes its place.
                    currentLevel.ResetLevel();
                }
                
                currentLevel = allLevels[levelCount];
                
                //Play the music.
                currentLevel.playMusic();

                // Player one always gets false as the second argument. Player two gets true, and
                // IsSinglePlayerGame is set, only when playerTwoAIFlag is on. Both pad indices are
                // handed to the level.
                currentLevel.setFirstPlayer( PlayerOneIndex, false );
                currentLevel.PlayerOneIndex = PlayerOneIndex;
                if( playerTwoAIFlag )
                {
                    currentLevel.setSecondPlayer( PlayerTwoIndex, true );
                    currentLevel.PlayerTwoIndex = PlayerTwoIndex;
                    currentLevel.IsSinglePlayerGame = true;
                }
                else
                {
                    currentLevel.setSecondPlayer( PlayerTwoIndex, false );
                    currentLevel.PlayerTwoIndex = PlayerTwoIndex;
                    currentLevel.IsSinglePlayerGame = false;
                }

                // The level's list is shared by reference, so PlayerList changes whenever a new
                // level starts.
                this.PlayerList = currentLevel.PlayerList;

                //Set a boolean flag that level is playing
                isLevelPlaying = true;

                // Read in a new score after this new level
                readScoreLatch = true;

                levelCount++;
            }

            // When the level stops running, its result is credited once. A tie gives both players
            // a point; otherwise the point goes to whichever pad index matches LevelWinner, and if
            // it matches neither, nobody scores.
            if( currentLevel.GameRunning == false && readScoreLatch == true )
            {
                if( currentLevel.IsTieGame )
                {
                    playerTwoWinTotal++;
                    playerOneWinTotal++;
                }
                else if( currentLevel.LevelWinner == PlayerOneIndex )
                {
                    playerOneWinTotal++;
                }
                else if( currentLevel.LevelWinner == PlayerTwoIndex )
                {
                    playerTwoWinTotal++;
                }
                
                readScoreLatch = false;
            }

            // On level end the music stops and the match result is decided if the win condition
            // holds. Otherwise isLevelPlaying being false lets the next Update start the following
            // level.
            if( currentLevel.isLevelEnded() )
            {
                isLevelPlaying = false;

                //Stop the music.
                currentLevel.stopMusic();
                
                if( isWinConditionMet() )
                {
                    // For example, after all three levels, totals of 2 and 1 give player one the
                    // win, while 1 and 1 is a tie. A 2 to 0 lead after two levels ends the match
                    // the same way.
                    if( isTieConditionMet() )
                    {
                        tieGame = true;
                    }
                    else if( playerOneWinTotal > playerTwoWinTotal )
                    {
                        playerOneWins = true;
                    }
                    else
                    {
                        playerTwoWins = true;
                    }

                    return;
                }

            }
            else
            {
                // The level advances only while it has not ended, and its remaining time is copied
                // out for display.
                currentLevel.Update(gameTime);
                timeRemaining = currentLevel.TimeRemaining;
            }
        }

        /// <summary>
        /// Returns true once the last level has been started, since levelCount counts started
        /// levels, or when either player's lead reaches victoryTotal.
        /// </summary>
        bool isWinConditionMet()
        {
            if( levelCount == allLevels.Count )
            {
                return true;
            }

            if( Math.Abs(playerOneWinTotal - playerTwoWinTotal) >= victoryTotal )
            {
                return true;
            }

            return false;
        }

        bool isTieConditionMet()
        {
            // A tie means equal totals only; this is checked after isWinConditionMet, so it
            // applies at match end.
            if( playerTwoWinTotal == playerOneWinTotal ) return true;
            return false;
        }

        public bool isWinScreenShowing()
        {
            return this.playerOneWins || this.playerTwoWins || this.tieGame;
        }

        /// <summary>
        /// The screen is cleared to white every frame. The end screen replaces the level once a
        /// result is recorded, and only the clear happens before the first level starts.
        /// </summary>
        public void Draw(GameTime gameTime, Rectangle screenRect, SpriteBatch spriteBatch, GraphicsDeviceManager graphics)
        {
            graphics.GraphicsDevice.Clear(Color.White);

            // Draw Level
            if( playerOneWins || playerTwoWins || tieGame == true )
            {
                this.showWinScreen(screenRect, spriteBatch);
                return;
            }
            else if( currentLevel != null )
            {
                currentLevel.Draw(gameTime, screenRect, spriteBatch, graphics);
            }

        }

        /// <summary>
        /// The end image depends on the winner and on whether player two is the AI. A game against
        /// the AI shows the win or lose screen, otherwise the numbered player's win screen is
        /// shown. The tie screen covers the remaining case.
        /// </summary>
        private void showWinScreen(Rectangle screenRect, SpriteBatch spriteBatch)
        {
            if( playerOneWins && !IsPlayerTwoAI )
            {
                spriteBatch.Draw(this.winScreenPlayerOne, screenRect, Color.White);
            }
            else if( playerOneWins && IsPlayerTwoAI )
            {
                spriteBatch.Draw(this.youWinScreen, screenRect, Color.White);
            }
            else if( playerTwoWins && IsPlayerTwoAI )
            {
                spriteBatch.Draw(this.youLoseScreen, screenRect, Color.White);
            }
            else if( playerTwoWins && !IsPlayerTwoAI)
            {
                spriteBatch.Draw(this.winScreenPlayerTwo, screenRect, Color.White);
            }
            else
            {
                spriteBatch.Draw( this.tieScreen, screenRect, Color.White );
            }
            // The latch is armed by A on player one's pad, or on player two's pad when player two
            // is not the AI, because && binds tighter than ||.
            if( GamePad.GetState( PlayerOneIndex ).Buttons.A == ButtonState.Pressed || GamePad.GetState( PlayerTwoIndex ).Buttons.A == ButtonState.Pressed && IsPlayerTwoAI == false )
            {
                gameOverLatch = true;
            }

            // GameOver rises only once A is released on player one's pad, and also on player two's
            // pad when player two is human, after the latch was armed.
            if( GamePad.GetState( PlayerOneIndex ).Buttons.A == ButtonState.Released && ( ( GamePad.GetState( PlayerTwoIndex ).Buttons.A == ButtonState.Released && IsPlayerTwoAI == false ) || IsPlayerTwoAI ) )
            {
                if( gameOverLatch == true )
                {
                    gameOverLatch = false;
                    isGameOver = true;
                }
            }
        }

        /// <summary>
        /// Unloads everything loaded through the content manager passed to the constructor, so none
        /// of the textures or songs loaded here may be used afterwards.
        /// </summary>
        public void Dispose()
        {
            Content.Unload();
        }
    }

}
