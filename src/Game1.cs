/*
 * Runs the game as a state machine over GameState. Each Update polls all four gamepads plus the
 * two assigned player pads, then advances exactly one state branch, and Draw renders the screen
 * for the current state. Control flows from Startup through Title, TitleSelection and
 * Instructions, then a one-second countdown into Game. From Game it goes to GamePaused or Credits,
 * and both quitting from pause and finishing the credits return to Startup. Boolean latches carry
 * button and transition state across frames so a held button acts only once. During play a HUD
 * overlays the time left, both scores and star win counters.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Deception
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Represents each state of the game
        /// </summary>
        private enum GameState
        {
            /// <summary>
            /// This is a one-frame reset state: Update reinitializes the menu screens and flags
            /// here and moves straight on to Title. Draw has no branch for it.
            /// </summary>
            Startup,
            Title,
            TitleSelection,
            Instructions,
            Credits,
            Game,
            GamePaused,
        };

        // Default resolution of game
        static int GAME_SCREEN_WIDTH = 1280;
        static int GAME_SCREEN_HEIGHT = 720;

        // Time for which credits display
        const double ScreenShowTime = 5.0;
        const double ScreenFadeTime = 1;

        // Objects
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        SpriteFont hudFont;
        LevelManager levelManager;
        PauseState pauseState;
        GameSelectionState gameSelectionState;
        CreditState creditState;
        InstructionState instructionState;

        /// <summary>
        /// This is the viewport size captured in Initialize after the back buffer change is
        /// applied. It can be read without a Game1 instance.
        /// </summary>
        public static int GameWidth;
        public static int GameHeight;

        public static bool TrialMode;

        // Controllers
        GamePadState playerOneController;
        GamePadState playerTwoController;
        /// <summary>
        /// These are the physical pads acting as players one and two. LoadContent defaults them to
        /// One and Two, and TransitionToGame replaces them with the pads chosen in
        /// instructionState.
        /// </summary>
        PlayerIndex playerOneControllerIndex;
        PlayerIndex playerTwoControllerIndex;

        // The timespan for the count down
        TimeSpan gameStartCountDown;
        // Boolean flag to store the state of countdown
        bool startCountDownFlag = false;

        // Textures
        Texture2D titleScreen;
        Texture2D loadDisplay;
        Texture2D loadFillBar;
        Texture2D playerOneWinCount, playerTwoWinCount, starFill;
        Rectangle screenRect, loadRectangle;
        Rectangle playerOneWinRect, playerTwoWinRect;

        // length of hud message
        int maxHUDLength = 0;

        // latch on button a
        bool buttonALatch;
        /// <summary>
        /// This is the pad that pressed A first while buttonALatch was clear, and AToTransition
        /// waits for this pad's release. It defaults to PlayerIndex.One.
        /// </summary>
        PlayerIndex activeController;

        // pause latch
        bool pauseLatch = false;
        // title latch
        bool titleLatch = false;
        // end game latch
        bool endGameLatch = false;
        // restart latch
        bool restartLatch = false;

        // Music
        bool musicStart = true;

        // Represents the state of game
        GameState state = GameState.Startup;
        // Represents the credit screen time
        double showTime = new Double();

        /// <summary>
        /// The gamer services component is registered here because XNA's Guide, queried every
        /// Update for trial mode, relies on it.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = GAME_SCREEN_WIDTH;
            graphics.PreferredBackBufferHeight = GAME_SCREEN_HEIGHT;
            Components.Add(new GamerServicesComponent(this));

            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // for the xbox
            graphics.PreferredBackBufferWidth = GAME_SCREEN_WIDTH;
            graphics.PreferredBackBufferHeight = GAME_SCREEN_HEIGHT;
            graphics.IsFullScreen = false;
            // The change is applied before the viewport is read below, so GameWidth and GameHeight
            // reflect the new back buffer size.
            graphics.ApplyChanges();

            //for the windows
            GameWidth = graphics.GraphicsDevice.Viewport.Width;
            GameHeight = graphics.GraphicsDevice.Viewport.Height;
            screenRect = new Rectangle(0, 0, GameWidth, GameHeight);

            // base.Initialize calls LoadContent, so screenRect and the size fields are already set
            // when content loads.
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            hudFont = Content.Load<SpriteFont>("Fonts/Hud");
            titleScreen = Content.Load<Texture2D>("Screens/titlescreen");
            loadDisplay = Content.Load<Texture2D>("Screens/loadingbase");
            loadFillBar = Content.Load<Texture2D>("Screens/loadingFill");
            loadRectangle = new Rectangle(935, 620, loadDisplay.Width, loadDisplay.Height);
            playerOneWinCount = Content.Load<Texture2D>("Backgrounds/star-empty");
            playerTwoWinCount = Content.Load<Texture2D>("Backgrounds/star-empty");
            starFill = Content.Load<Texture2D>("Backgrounds/star-fill");

            // These screen objects are built once and reused across rounds. Startup and the
            // end-of-round paths reset them instead of recreating them.
            levelManager = new LevelManager(Content);
            pauseState = new PauseState(this.Content, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight);
            gameSelectionState = new GameSelectionState(Content, 735, 500);
            creditState = new CreditState(Content);
            instructionState = new InstructionState(Content);

            playerOneControllerIndex = PlayerIndex.One;
            playerTwoControllerIndex = PlayerIndex.Two;
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// A button handling happens in two phases. First, the earliest pad (checked in order one
        /// to four) found pressing A while the latch is clear claims the latch. Then the state
        /// changes only when that same pad releases A. Example: pad three presses A, so
        /// activeController becomes Three, and A presses on other pads are ignored. When pad three
        /// lets go, the state becomes desiredState and the latch clears.
        /// </summary>
        private void AToTransition(GamePadState p1, GamePadState p2, GamePadState p3, GamePadState p4, GameState desiredState)
        {
            if (p1.Buttons.A == ButtonState.Pressed && !buttonALatch)
            {
                buttonALatch = true;
                activeController = PlayerIndex.One;
            }
            else if (p2.Buttons.A == ButtonState.Pressed && !buttonALatch)
            {
                buttonALatch = true;
                activeController = PlayerIndex.Two;
            }
            else if (p3.Buttons.A == ButtonState.Pressed && !buttonALatch)
            {
                buttonALatch = true;
                activeController = PlayerIndex.Three;
            }
            else if (p4.Buttons.A == ButtonState.Pressed && !buttonALatch)
            {
                buttonALatch = true;
                activeController = PlayerIndex.Four;
            }
            // This runs in the same frame as the press checks. Right after latching, the claiming
            // pad still reads Pressed, so the transition can only fire on a later frame.
            if (GamePad.GetState(activeController).Buttons.A == ButtonState.Released && buttonALatch)
            {
                state = desiredState;
                buttonALatch = false;
            }
        }

        /// <summary>
        /// Exits the game on any pad's A press, with no latch and no wait for release.
        /// </summary>
        private void AToExit(GamePadState p1, GamePadState p2, GamePadState p3, GamePadState p4)
        {
            if (p1.Buttons.A != ButtonState.Pressed && p2.Buttons.A != ButtonState.Pressed && p3.Buttons.A != ButtonState.Pressed && p4.Buttons.A != ButtonState.Pressed)
            {
                return;
            }
            this.Exit();
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            double currentTime = gameTime.TotalGameTime.TotalMilliseconds / 1000.0;

            //gets the input from all four controllers
            GamePadState p1 = GamePad.GetState(PlayerIndex.One);
            GamePadState p2 = GamePad.GetState(PlayerIndex.Two);
            GamePadState p3 = GamePad.GetState(PlayerIndex.Three);
            GamePadState p4 = GamePad.GetState(PlayerIndex.Four);

            // the controller assignment can change after initialization
            playerOneController = GamePad.GetState(playerOneControllerIndex);
            playerTwoController = GamePad.GetState(playerTwoControllerIndex);

            // Gets the current trial state of the game
            TrialMode = Guide.IsTrialMode;

            // Startup prepares a fresh pass through the menus and leaves at once, so Title input
            // is first handled on the next frame.
            if (state == GameState.Startup)
            {
                showTime = currentTime;
                buttonALatch = false;
                state = GameState.Title;
                musicStart = true;

                gameSelectionState.ResetState();
                instructionState.ResetState();
            }
            else if (state == GameState.Title)
            { 
                AToTransition(p1, p2, p3, p4, GameState.TitleSelection);
            }
            // Game Mode Selection
            else if (state == GameState.TitleSelection)
            {
                gameSelectionState.Update(gameTime);
                // Each frame, the current PlayerSelection sets the instruction game type and
                // whether player two is the AI. Pressing and releasing A then moves to
                // Instructions. For any other selection value, an A press exits the game.
                if (gameSelectionState.PlayerSelection == GameSelectionState.GameSelectionMode.ONEPLAYER)
                {
                    instructionState.GameType = InstructionState.GameSelectionMode.ONEPLAYER;
                    levelManager.IsPlayerTwoAI = true;
                    AToTransition(p1, p2, p3, p4, GameState.Instructions);
                }
                else if (gameSelectionState.PlayerSelection == GameSelectionState.GameSelectionMode.TWOPLAYER)
                {
                    instructionState.GameType = InstructionState.GameSelectionMode.TWOPLAYER;
                    levelManager.IsPlayerTwoAI = false;
                    AToTransition(p1, p2, p3, p4, GameState.Instructions);
                }
                else
                {
                    AToExit(p1, p2, p3, p4);
                }
            }
            else if (state == GameState.Instructions)
            {
                instructionState.Update(gameTime);
                // Both flags are read every frame. TransitionToGame must be called on each frame
                // while selection is done, because its countdown only advances through these
                // calls.
                if (instructionState.IsReturningToMainScreen)
                {
                    state = GameState.Startup;
                }
                if (instructionState.IsPlayerSelectionDone)
                {
                    TransitionToGame(gameTime);
                }
            }
            else if (state == GameState.Game)
            {
                // see if the game should be paused by one or both of the players
                if (playerOneController.Buttons.Start == ButtonState.Pressed || (playerTwoController.Buttons.Start == ButtonState.Pressed && !levelManager.IsPlayerTwoAI) || !playerOneController.IsConnected || (!playerTwoController.IsConnected && !levelManager.IsPlayerTwoAI))
                {
                    // pauseLatch stops the pause from firing again on every frame the trigger
                    // holds. It is cleared only after a Game frame in which no trigger is present.
                    if (!pauseLatch)
                    {
                        state = GameState.GamePaused;

                        // the pause state needs to know what controller to listen for
                        if (playerOneController.Buttons.Start == ButtonState.Pressed)
                        {
                            pauseState.ControllingPlayer = playerOneControllerIndex;
                        }
                        else if (playerTwoController.Buttons.Start == ButtonState.Pressed)
                        {
                            pauseState.ControllingPlayer = playerTwoControllerIndex;
                        }
                        else if (!playerOneController.IsConnected)
                        {
                            pauseState.ControllingPlayer = playerOneControllerIndex;
                        }
                        else if (!playerTwoController.IsConnected && !levelManager.IsPlayerTwoAI)
                        {
                            pauseState.ControllingPlayer = playerTwoControllerIndex;
                        }

                        pauseLatch = true;
                    }
                }
                else
                {
                    pauseLatch = false;
                }

                // having some issue with restarting the game hence this if-else statement
                if (levelManager.GameOver)
                {
                    // endGameLatch makes a GameOver that stays true over several frames send the
                    // game to Credits only once. It also tells the Credits branch that the round
                    // has just ended.
                    if (!endGameLatch)
                    {
                        state = GameState.Credits;
                        endGameLatch = true;
                    }
                }
                else
                {
                    endGameLatch = false;
                }
                
                // The level update is skipped when a pause or game over was detected above in this
                // frame, so the level does not advance once the state has left Game.
                if (state == GameState.Game && levelManager != null)
                {
                    levelManager.Update(gameTime);
                }
            }
            else if (state == GameState.GamePaused)
            {
                // musicStart acts as a flag for playing music. The first paused frame pauses
                // MediaPlayer and clears it, and it is set again on resume or at Startup.
                if (musicStart)
                {
                    MediaPlayer.Pause();
                    musicStart = false;
                }
                pauseState.Update(gameTime);
                if (pauseState.IsSelectionMade)
                {
                    // Setting pauseLatch here stops Game from pausing again on the first frame
                    // after resuming if Start is still held or a pad is still missing.
                    pauseLatch = true;
                    if (pauseState.CheckResume)
                    {
                        state = GameState.Game;
                        MediaPlayer.Resume();
                        musicStart = true;
                    }
                    else
                    {
                        // Quitting from pause resets the level and restarts at Startup. resetState
                        // runs on both paths, so the next pause starts with no selection.
                        levelManager.ResetGame();
                        state = GameState.Startup;
                    }
                    pauseState.resetState();
                }
            }
            else if (state == GameState.Credits)
            {
                if (endGameLatch)
                {
                    // The credits stay frozen until player one's A, or a human player two's A,
                    // reads released. restartLatch then keeps creditState updating on later frames
                    // until it reports EndGame.
                    if (playerOneController.Buttons.A == ButtonState.Released || (playerTwoController.Buttons.A == ButtonState.Released && !levelManager.IsPlayerTwoAI))
                    {
                        restartLatch = true;
                        endGameLatch = false;
                    }
                    
                }

                if (restartLatch)
                {
                    creditState.Update(gameTime);
                    if (creditState.EndGame)
                    {
                        restartLatch = false;
                        levelManager.ResetGame();
                        creditState.resetState();
                        state = GameState.Startup;
                    }
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Called on every Instructions frame once players are chosen. The first call copies the
        /// chosen pad indexes into this class, creditState and levelManager, records whether player
        /// two is the AI, and starts a one-second countdown. Later calls subtract the frame time
        /// and enter Game once the countdown drops below zero, which at 60 frames per second takes
        /// about 60 frames. startCountDownFlag is then cleared for the next round.
        /// </summary>
        private void TransitionToGame(GameTime gameTime)
        {
            if (!startCountDownFlag)
            {
                // Required to prevent the player from being unable to control either controller
                playerOneControllerIndex = instructionState.PlayerOneController;
                playerTwoControllerIndex = instructionState.PlayerTwoController;
                creditState.PlayerOneController = instructionState.PlayerOneController;
                creditState.PlayerTwoController = instructionState.PlayerTwoController;

                levelManager.PlayerOneIndex = instructionState.PlayerOneController;
                levelManager.PlayerTwoIndex = instructionState.PlayerTwoController;

                if (instructionState.GameType == InstructionState.GameSelectionMode.ONEPLAYER)
                {
                    creditState.IsPlayerTwoAI = true;
                }
                else if (instructionState.GameType == InstructionState.GameSelectionMode.TWOPLAYER)
                {
                    creditState.IsPlayerTwoAI = false;
                }

                gameStartCountDown = TimeSpan.FromSeconds(1);
                startCountDownFlag = true;
            }
            else
            {
                gameStartCountDown = gameStartCountDown - gameTime.ElapsedGameTime;
                if (gameStartCountDown < TimeSpan.Zero)
                {
                    state = GameState.Game;
                    startCountDownFlag = false;
                }
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Title, TitleSelection and Instructions clear the screen to white before drawing. The
            // game, pause and credit screens draw without clearing.
            if (state == GameState.Title)
            {
                graphics.GraphicsDevice.Clear(Color.White);
                spriteBatch.Begin();
                spriteBatch.Draw(titleScreen, screenRect, Color.White);
                spriteBatch.End();
            }
            else if (state == GameState.TitleSelection)
            {
                graphics.GraphicsDevice.Clear(Color.White);
                spriteBatch.Begin();
                spriteBatch.Draw(titleScreen, screenRect, Color.White);
                gameSelectionState.Draw(gameTime, spriteBatch, graphics);
                spriteBatch.End();
            }
            else if (state == GameState.Instructions)
            {
                graphics.GraphicsDevice.Clear(Color.White);
                spriteBatch.Begin();
                instructionState.Draw(gameTime, screenRect, spriteBatch, graphics);
                spriteBatch.End();
            }
            else if (state == GameState.Game)
            { 
                spriteBatch.Begin();
                // Will crash if you try drawing level right away
                if (levelManager.GetLevel != null)
                {
                    levelManager.Draw(gameTime, screenRect, spriteBatch, graphics);
                }
                else
                {
                    instructionState.Draw(gameTime, screenRect, spriteBatch, graphics);
                }

                if (!levelManager.isWinScreenShowing())
                {
                    DrawHud();
                }

                spriteBatch.End();
            }
            else if (state == GameState.GamePaused)
            {
                spriteBatch.Begin();
                pauseState.Draw(gameTime, spriteBatch, graphics);
                spriteBatch.End();
            }
            else if (state == GameState.Credits)
            {
                spriteBatch.Begin();
                creditState.Draw(screenRect, spriteBatch, graphics);
                spriteBatch.End();
            }

            base.Draw(gameTime);
        }

        /// <summary>
        /// Overlays the display text for the heads-up display
        /// </summary>
        private void DrawHud()
        {
#region HUD CODE BLOCK
            // DrawHud reads entries 0 and 1 of PlayerList, so it returns early on a null or empty
            // list and otherwise expects at least two players.
            if (levelManager.PlayerList == null)
                return;

            if (levelManager.PlayerList.Count == 0)
                return;

            Rectangle titleSafeArea = graphics.GraphicsDevice.Viewport.TitleSafeArea;
            Vector2 hudLocation = new Vector2(titleSafeArea.X, titleSafeArea.Y);
            // This is the horizontal gap between the viewport's left edge and the title-safe area.
            // It is added to each x position below to shift the HUD into the safe region.
            float diff = Math.Abs(graphics.GraphicsDevice.Viewport.X - graphics.GraphicsDevice.Viewport.TitleSafeArea.X);

            string playerOneScore, playerTwoScore;
            // Minutes print without padding and seconds with two digits, so 65 seconds remaining
            // reads "TIME: 1:05".
            string timeRemaining = ("TIME: " + levelManager.TimeRemainingInLevel.Minutes.ToString("0") + ":" + levelManager.TimeRemainingInLevel.Seconds.ToString("00"));

            // Each score is zero-padded to four digits by a prefix; for example, 42 becomes
            // "0042".
            playerOneScore = levelManager.PlayerList[0].PlayerName + ": " + appendZeroPrefix(levelManager.PlayerList[0].PointsAvailable) + levelManager.PlayerList[0].PointsAvailable;
            playerTwoScore = levelManager.PlayerList[1].PlayerName + ": " + appendZeroPrefix(levelManager.PlayerList[1].PointsAvailable) + levelManager.PlayerList[1].PointsAvailable;

            // This is half the width of a player name followed by a four-digit score. It is
            // subtracted below so each score centres on the quarter or three-quarter point of the
            // safe width.
            float offset = hudFont.MeasureString(levelManager.PlayerList[0].PlayerName + ": " + "0000").X / 2;

            string hudString = playerOneScore + timeRemaining + playerTwoScore;

            float inset = 0f;


            // The time is centred across the safe width as (safe width minus text width) / 2, then
            // shifted right by diff.
            Vector2 timeRemainingLocation = new Vector2((titleSafeArea.Width - hudFont.MeasureString(timeRemaining).X) / 2 + diff, titleSafeArea.Y);
            Vector2 playerOneScoreLoc = new Vector2(titleSafeArea.Width / 4f - offset + diff, titleSafeArea.Y);
            Vector2 playerTwoScoreLoc = new Vector2(titleSafeArea.Width * (3f / 4f) - offset + diff, titleSafeArea.Y);
            Color color = Color.Yellow;
            DrawShadowedString(hudFont, timeRemaining, timeRemainingLocation, color);
            DrawShadowedString(hudFont, playerOneScore, playerOneScoreLoc, color);
            DrawShadowedString(hudFont, playerTwoScore, playerTwoScoreLoc, color);


            // The draw area spans from diff to safe width plus diff. Player one's stars sit at its
            // left edge and player two's end at its right edge.
            DrawPlayerOneWinCounter(playerOneScore, playerOneScoreLoc, new Rectangle((int)diff, graphics.GraphicsDevice.Viewport.TitleSafeArea.Y, graphics.GraphicsDevice.Viewport.TitleSafeArea.Width + (int)diff, graphics.GraphicsDevice.Viewport.TitleSafeArea.Height));
            DrawPlayerTwoWinCounter(playerTwoScore, playerTwoScoreLoc, new Rectangle((int)diff, graphics.GraphicsDevice.Viewport.TitleSafeArea.Y, graphics.GraphicsDevice.Viewport.TitleSafeArea.Width + (int)diff, graphics.GraphicsDevice.Viewport.TitleSafeArea.Height));
            inset = hudFont.MeasureString(hudString).Y;

#endregion
        }

        /// <summary>
        /// Chooses the leading zeros by integer division: 1234 gets none, 567 gets "0", 42 gets
        /// "00", and any score below 10, including 0, gets "000". Scores of 10000 or more print in
        /// full with no padding.
        /// </summary>
        private string appendZeroPrefix(int score)
        {
            if (score / 1000 >= 1)
            {
                return "";
            }
            else if (score / 100 >= 1)
            {
                return "0";
            }
            else if (score / 10 >= 1)
            {
                return "00";
            }
            else
            {
                return "000";
            }
        }

        /// <summary>
        /// Draws a string with a drop shadow
        /// </summary>
        /// <param name="font">The font to use</param>
        /// <param name="value">The string to draw</param>
        /// <param name="position">Its position</param>
        /// <param name="color">Its color</param>
        private void DrawShadowedString(SpriteFont font, string value, Vector2 position, Color color)
        {
            // The black copy is drawn first, one pixel right and down, so the coloured text drawn
            // second covers it and leaves only the shadow edge visible.
            spriteBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black);
            spriteBatch.DrawString(font, value, position, color);
        }

        /// <summary>
        /// Draws the empty-star strip at the draw area's top-left, then overlays one filled star
        /// per win, up to three; more wins still show three. With a 20-pixel star, the fills land
        /// at x+2, x+19 and x+37, all 4 pixels down.
        /// </summary>
        private void DrawPlayerOneWinCounter(string hudString, Vector2 hudlocation, Rectangle drawArea)
        {
            playerOneWinRect = new Rectangle(drawArea.X, drawArea.Y, playerOneWinCount.Width, playerOneWinCount.Height);
            spriteBatch.Draw(playerOneWinCount, playerOneWinRect, Color.White);

            if (levelManager.PlayerOneWins >= 1)
            {
                Rectangle spinLoc = new Rectangle(playerOneWinRect.X + 2, playerOneWinRect.Y + 4, starFill.Width, starFill.Height);
                spriteBatch.Draw(starFill, spinLoc, Color.White);
            }
            if (levelManager.PlayerOneWins >= 2)
            {
                Rectangle spinLoc = new Rectangle(playerOneWinRect.X + starFill.Width - 1, playerOneWinRect.Y + 4, starFill.Width, starFill.Height);
                spriteBatch.Draw(starFill, spinLoc, Color.White);
            }
            if (levelManager.PlayerOneWins >= 3)
            {
                Rectangle spinLoc = new Rectangle(playerOneWinRect.X + 2 * starFill.Width - 3, playerOneWinRect.Y + 4, starFill.Width, starFill.Height);
                spriteBatch.Draw(starFill, spinLoc, Color.White);
            }
        }
        private void DrawPlayerTwoWinCounter(string hudString, Vector2 hudlocation, Rectangle drawArea)
        {
            // Player two's strip is right-aligned: its x is the draw area's width minus the strip
            // texture's width. Its filled stars use the same offsets as player one's.
            int x = drawArea.Width - playerTwoWinCount.Width;
            playerTwoWinRect = new Rectangle(x, drawArea.Y, playerTwoWinCount.Width, playerTwoWinCount.Height);
            spriteBatch.Draw(playerTwoWinCount, playerTwoWinRect, Color.White);

            if (levelManager.PlayerTwoWins >= 1)
            {
                Rectangle spinLoc = new Rectangle(playerTwoWinRect.X + 2, playerTwoWinRect.Y + 4, starFill.Width, starFill.Height);
                spriteBatch.Draw(starFill, spinLoc, Color.White);
            }
            if (levelManager.PlayerTwoWins >= 2)
            {
                Rectangle spinLoc = new Rectangle(playerTwoWinRect.X + starFill.Width - 1, playerTwoWinRect.Y + 4, starFill.Width, starFill.Height);
                spriteBatch.Draw(starFill, spinLoc, Color.White);
            }
            if (levelManager.PlayerTwoWins >= 3)
            {
                Rectangle spinLoc = new Rectangle(playerTwoWinRect.X + 2 * starFill.Width - 3, playerTwoWinRect.Y + 4, starFill.Width, starFill.Height);
                spriteBatch.Draw(starFill, spinLoc, Color.White);
            }


        }

    }
}
