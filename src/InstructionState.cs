/*
 * Runs the controller-selection step shown on the instructions screen. Update polls all four
 * gamepads each frame. The first pad to press A becomes player one. In two-player mode a different
 * pad pressing A becomes player two; in one-player mode player two is filled in automatically with
 * the first unused pad. Draw paints the instruction image and a ready overlay at each chosen pad's
 * slot. Callers check IsPlayerSelectionDone and IsReturningToMainScreen after Update, then read
 * PlayerOneController and PlayerTwoController, and call ResetState before showing the screen
 * again.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Deception
{
    class InstructionState
    {
        /// <summary>
        /// Decides whether Update waits for a second pad to press A (TWOPLAYER) or picks player
        /// two's pad itself (ONEPLAYER).
        /// </summary>
        public enum GameSelectionMode
        {
            ONEPLAYER = 0,
            TWOPLAYER = 1
        }

        Texture2D instructionScreen;
        Texture2D playerOneReadyOverlay;
        Texture2D playerTwoReadyOverlay;
        Vector2 playerOneReadyLocation;
        Vector2 playerTwoReadyLocation;

        PlayerIndex playerOneSelector;
        PlayerIndex playerTwoSelector;

        GameSelectionMode gameTypeSelection;

        ContentManager content;

        /// <summary>
        /// These lists run in parallel: entry i of allPossibleReadyLocations is where the ready
        /// overlay is drawn when pad i of allPossiblePlayers is chosen.
        /// </summary>
        List<Vector2> allPossibleReadyLocations = new List<Vector2>();
        List<PlayerIndex> allPossiblePlayers = new List<PlayerIndex>();

        SoundEffect selectSound;

        /// <summary>
        /// firstPlayerSet and secondPlayerSet record each slot being claimed.
        /// playerSelectionDoneFlag freezes Update once selection is complete, and returnToTitleFlag
        /// reports a Back press.
        /// </summary>
        bool playerSelectionDoneFlag;
        bool firstPlayerSet;
        bool secondPlayerSet;
        bool returnToTitleFlag;

        public PlayerIndex PlayerOneController
        {
            get { return playerOneSelector; }
        }

        public PlayerIndex PlayerTwoController
        {
            get { return playerTwoSelector; }
        }

        public GameSelectionMode GameType
        {
            get { return gameTypeSelection; }
            set { gameTypeSelection = value; }
        }

        public ContentManager Content
        {
            get { return content; }
        }

        public bool IsPlayerSelectionDone
        {
            get { return playerSelectionDoneFlag; }
        }

        public bool IsReturningToMainScreen
        {
            get { return returnToTitleFlag; }
        }

        public InstructionState(ContentManager manager)
        {
            content = manager;

            instructionScreen = Content.Load<Texture2D>("Screens/instructions_screen");
            playerOneReadyOverlay = Content.Load<Texture2D>("Screens/instruction-player1ready");
            playerTwoReadyOverlay = Content.Load<Texture2D>("Screens/instruction-player2ready");

            selectSound = content.Load<SoundEffect>("Sounds/tier1get");

            GameType = GameSelectionMode.ONEPLAYER;

            allPossiblePlayers.Add(PlayerIndex.One);
            allPossiblePlayers.Add(PlayerIndex.Two);
            allPossiblePlayers.Add(PlayerIndex.Three);
            allPossiblePlayers.Add(PlayerIndex.Four);

            // The slots lie along y = 595 and are spaced roughly 222 pixels apart, one per pad in
            // the same order as allPossiblePlayers.
            allPossibleReadyLocations.Add(new Vector2(200, 595));
            allPossibleReadyLocations.Add(new Vector2(423, 595));
            allPossibleReadyLocations.Add(new Vector2(645, 595));
            allPossibleReadyLocations.Add(new Vector2(867, 595));
        }

        /// <summary>
        /// Clears the progress flags so selection starts over. The chosen controllers, ready
        /// locations and game type keep their values until the next selection overwrites them.
        /// </summary>
        public void ResetState()
        {
            this.playerSelectionDoneFlag = false;
            this.firstPlayerSet = false;
            this.returnToTitleFlag = false;
            secondPlayerSet = false;
        }

        public void Update(GameTime gameTime)
        {
            // Once selection is done nothing more is polled, so a later A press cannot change the
            // choice.
            if (playerSelectionDoneFlag)
            {
                return;
            }

            // In one-player mode the second slot gets the first pad, in One-to-Four order, that is
            // not player one's. If player one chose pad Three, player two gets One; if player one
            // chose One, player two gets Two. The loop always ends because four pads are listed
            // and only one is excluded.
            if( this.GameType == GameSelectionMode.ONEPLAYER && this.firstPlayerSet )
            {
                bool findSecondPlayerFlag = false;
                int iter = 0;
                while (findSecondPlayerFlag != true)
                {
                    if (allPossiblePlayers[iter] != playerOneSelector)
                    {
                        playerTwoSelector = allPossiblePlayers[iter];
                        findSecondPlayerFlag = true;
                    }
                    iter++;
                }

                playerSelectionDoneFlag = true;
                return;
            }
            else if( this.GameType == GameSelectionMode.TWOPLAYER && this.secondPlayerSet )
            {
                // Two-player selection finishes on the frame after the second pad is claimed,
                // because claiming happens in the polling branch below.
                playerSelectionDoneFlag = true;
                return;
            }
            else
            {
                // Pads are polled in index order, so if several press A in the same frame the
                // lowest-numbered one becomes player one.
                for (int i = 0; i < allPossiblePlayers.Count; ++i)
                {
                    if( GamePad.GetState(allPossiblePlayers[i]).Buttons.A == ButtonState.Pressed )
                    {
                        if( firstPlayerSet == false )
                        {
                            setFirstPlayer(allPossiblePlayers[i]);
                            // The ready overlay goes to the slot matching the pad's index, not to
                            // a fixed player-one position.
                            playerOneReadyLocation = allPossibleReadyLocations[i];
                            selectSound.Play( 0.15f, 0, 0 );
                        }
                        else if( secondPlayerSet == false && allPossiblePlayers[i] != playerOneSelector )
                        {
                            // The second slot must come from a different pad than player one's, so
                            // pressing A again on the first pad does nothing.
                            setSecondPlayer(allPossiblePlayers[i]);
                            playerTwoReadyLocation = allPossibleReadyLocations[i];
                            selectSound.Play(0.15f, 0, 0);
                        }
                    }

                    if( GamePad.GetState( allPossiblePlayers[i] ).Buttons.Back == ButtonState.Pressed )
                    {
                        // Back on any of the four pads requests a return to the title, even
                        // mid-selection. The flag stays set until ResetState.
                        this.returnToTitleFlag = true;
                    }

                }
            }
        }

        private void setFirstPlayer( PlayerIndex index )
        {
            // This guard, like the one in setSecondPlayer, keeps a claimed slot from being
            // overwritten.
            if( firstPlayerSet == false )
            {
                playerOneSelector = index;
                firstPlayerSet = true;
            }
        }

        private void setSecondPlayer(PlayerIndex index)
        {
            if (secondPlayerSet == false)
            {
                playerTwoSelector = index;
                secondPlayerSet = true;
            }
        }

        public void Draw(GameTime gameTime, Microsoft.Xna.Framework.Rectangle screenRect, SpriteBatch spriteBatch, GraphicsDeviceManager graphics)
        {
            spriteBatch.Draw(instructionScreen, screenRect, Color.White);
            drawReadyScreens(spriteBatch, graphics);
        }

        private void drawReadyScreens(SpriteBatch spriteBatch, GraphicsDeviceManager graphics)
        {
            if (firstPlayerSet == true)
            {
                // The overlay is drawn at its native size, with its top-left corner at the stored
                // slot position.
                Rectangle readyRect =
                    new Rectangle(
                        (int)playerOneReadyLocation.X,
                        (int)playerOneReadyLocation.Y,
                        playerOneReadyOverlay.Width,
                        playerOneReadyOverlay.Height
                        );
                spriteBatch.Draw(playerOneReadyOverlay, readyRect, Color.White);
            }

            // Player two's overlay is skipped in one-player mode, even after that slot has been
            // filled automatically.
            if (secondPlayerSet == true && GameType == GameSelectionMode.TWOPLAYER)
            {
                Rectangle readyRect =
                    new Rectangle(
                        (int)playerTwoReadyLocation.X,
                        (int)playerTwoReadyLocation.Y,
                        playerTwoReadyOverlay.Width,
                        playerTwoReadyOverlay.Height
                        );
                spriteBatch.Draw(playerTwoReadyOverlay, readyRect, Color.White);
            }
        }

    }
}
