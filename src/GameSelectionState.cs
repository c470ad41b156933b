/*
 * Runs a three-entry title menu (one player, two player, exit) driven by any of four gamepads. The
 * constructor loads the art and sound and fixes each entry's highlight position from the given
 * origin. Update reads sticks and D-pads each frame, moves selectionIndex and calls
 * UpdateOverlaySelection to move the highlight rectangle. Draw renders the screen with a pulsing
 * highlight. PlayerSelection gives the caller the current entry, and ResetState returns the menu
 * to its first entry with every latch cleared; in trial mode the two-player entry is skipped and
 * covered.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace Deception
{
    class GameSelectionState
    {
        /// <summary>
        /// Screen position of one entry's highlight, in the same pixel space as the origin passed
        /// to the constructor.
        /// </summary>
        public struct TitleSelectionOrigin
        {
            public int x;
            public int y;
        }

        /// <summary>
        /// The order of these in modeList matters: Update moves by index, and the trial-mode skip
        /// relies on TWOPLAYER sitting between the other two.
        /// </summary>
        public enum GameSelectionMode
        {
            ONEPLAYER,
            TWOPLAYER,
            EXIT,
        };

        Texture2D selectionScreen, selectionOverlay, twoPlayerDisableOverlay;
        Rectangle selectionRectangle, overlayRectangle, twoPlayerDisableRectangle;
        /// <summary>
        /// The highlight alpha pulses between 0 and this limit; Draw shows how far it overshoots.
        /// </summary>
        int selectionOpacityLimit = 128;
        byte selectionOpacityIncrement = 5;
        /// <summary>
        /// White with alpha 0, so the highlight starts invisible and fades in.
        /// </summary>
        Color selectionOpacityColor = new Color(255, 255, 255, 0);
        bool turnUpOpacity = true;
        int overlayExtensionX, overlayExtensionY, relativeOriginX, relativeOriginY, selectionIndex;
        List<GameSelectionMode> modeList = new List<GameSelectionMode>();
        /// <summary>
        /// controllerLatch blocks repeat stick moves until the timer passes timeThreshold; each
        /// D-pad latch marks a press that is still waiting for its release.
        /// </summary>
        bool controllerLatch = false, dPadLatchUp = false, dPadLatchDown = false;
        TimeSpan runningTime = TimeSpan.Zero;
        /// <summary>
        /// Milliseconds of game time a stick must be held before it repeats a move.
        /// </summary>
        int timeThreshold = 500;
        /// <summary>
        /// Pad whose D-pad press was seen most recently; the release of that button on this pad is
        /// what moves the highlight.
        /// </summary>
        PlayerIndex dPadIndex;
        List<PlayerIndex> allPossiblePlayers = new List<PlayerIndex>();
        ContentManager content;
        TitleSelectionOrigin onePlayerSelection, twoPlayerSelection, exitSelection;
        SoundEffect selectSound;

        public GameSelectionMode PlayerSelection
        {
            // selectionIndex is kept between 0 and modeList.Count - 1 by the bounds checks in
            // Update and by ResetState, so this lookup stays in range.
            get { return modeList[selectionIndex];}
        }

        public ContentManager Content
        {
            get { return content; }
        }

        public GameSelectionState(ContentManager manager, int globalOriginX, int globalOriginY)
        {
            content = manager;
            selectionScreen = Content.Load<Texture2D>("Screens/titleselection");
            selectionOverlay = Content.Load<Texture2D>("Screens/titleselection-overlay");
            twoPlayerDisableOverlay = Content.Load<Texture2D>("Screens/trial_button");

            modeList.Add(GameSelectionMode.ONEPLAYER);
            modeList.Add(GameSelectionMode.TWOPLAYER);
            modeList.Add(GameSelectionMode.EXIT);

            relativeOriginX = globalOriginX;
            relativeOriginY = globalOriginY;

            // Entries are 20 px in from the origin and stacked 10, 60 and 115 px down; with an
            // origin of (100, 200) the exit highlight sits at (120, 315).
            onePlayerSelection.x = relativeOriginX + 20;
            onePlayerSelection.y = relativeOriginY + 10;

            twoPlayerSelection.x = relativeOriginX + 20;
            twoPlayerSelection.y = relativeOriginY + 60;

            exitSelection.x = relativeOriginX + 20;
            exitSelection.y = relativeOriginY + 115;

            selectionRectangle = new Rectangle(relativeOriginX, relativeOriginY, selectionScreen.Width, selectionScreen.Height);
            // The highlight begins on the one-player entry, matching selectionIndex 0.
            overlayRectangle = new Rectangle(onePlayerSelection.x, onePlayerSelection.y, selectionOverlay.Width, selectionOverlay.Height);
            // The trial cover sits 1 px left of and 2 px below the two-player highlight and takes
            // the overlay texture's size, not its own.
            twoPlayerDisableRectangle = new Rectangle(twoPlayerSelection.x - 1, twoPlayerSelection.y + 2, 
                selectionOverlay.Width, selectionOverlay.Height);

            selectSound = content.Load<SoundEffect>("Sounds/tier1get");

            allPossiblePlayers.Add(PlayerIndex.One);
            allPossiblePlayers.Add(PlayerIndex.Two);
            allPossiblePlayers.Add(PlayerIndex.Three);
            allPossiblePlayers.Add(PlayerIndex.Four);
        }

        /// <summary>
        ///   Fully resets the game selection state.
        /// </summary>
        public void ResetState()
        {
            // Reset the button press latch
            this.controllerLatch = false;
            // Clearing the timer along with the latch lets the stick move at once after a reset.
            this.runningTime = TimeSpan.Zero;

            this.selectionIndex = 0;

            // Reset the DPad latch for both DPads
            this.dPadLatchDown = false;
            this.dPadLatchUp = false;

            // Puts the highlight back on the first entry so it matches selectionIndex 0.
            this.overlayRectangle = new Rectangle(onePlayerSelection.x, onePlayerSelection.y, selectionOverlay.Width, selectionOverlay.Height);
        }

        public void Update(GameTime gameTime)
        {
            // While the stick latch is set, held-stick repeats are blocked; it lifts once more
            // than 500 ms of game time have built up since the last move.
            if (controllerLatch == true)
            {
                runningTime += gameTime.ElapsedGameTime;

                if (runningTime.Milliseconds > timeThreshold)
                {
                    controllerLatch = false;
                    runningTime = TimeSpan.Zero;
                }
            }

            // Check for the DPad states
            for (int index = 0; index < allPossiblePlayers.Count; ++index)
            {
                // Only the first pad found with a D-pad direction pressed is recorded, and Down
                // wins over Up on the same pad; the move itself waits until that pad releases the
                // button.
                if (GamePad.GetState(allPossiblePlayers[index]).DPad.Down == ButtonState.Pressed)
                {
                    this.dPadLatchDown = true;
                    this.dPadIndex = allPossiblePlayers[index];
                    break;
                }
                if (GamePad.GetState(allPossiblePlayers[index]).DPad.Up == ButtonState.Pressed)
                {
                    this.dPadLatchUp = true;
                    this.dPadIndex = allPossiblePlayers[index];
                    break;
                }
            }

            // First, Check that player pressed the analog down or released the dpad down
            for (int index = 0; index < allPossiblePlayers.Count; ++index)
            {
                // A move fires on a stick push past half way while unlatched, or on the release of
                // the D-pad press recorded above; the D-pad half does not depend on the loop
                // index, but clearing its latch below stops it firing again for the other pads.
                if (GamePad.GetState(allPossiblePlayers[index]).ThumbSticks.Left.Y < -0.5f && !controllerLatch ||
                    GamePad.GetState(dPadIndex).DPad.Down == ButtonState.Released && dPadLatchDown)
                {
                    if (selectionIndex != (modeList.Count - 1))
                    {
                        selectionIndex++;

                        // In trial mode a step onto two-player is taken twice, so from one player
                        // (0) a move down lands on exit (2).
                        if (Game1.TrialMode && PlayerSelection == GameSelectionMode.TWOPLAYER)
                            selectionIndex++;

                        UpdateOverlaySelection();

                        // Toggle the latch
                        if (controllerLatch == false)
                        {
                            // Only a stick move sets the latch, so a D-pad tap never starts the
                            // 500 ms wait; once set, it also stops the other pads' sticks from
                            // moving the highlight again this frame.
                            if (GamePad.GetState(allPossiblePlayers[index]).ThumbSticks.Left.Y < -0.5f)
                            {
                                controllerLatch = true;
                            }
                        }

                        // Restarting the timer on every move makes a held stick repeat about every
                        // half second.
                        runningTime = TimeSpan.Zero;

                        // Play sound effect on movement
                        selectSound.Play(0.15f, 0, 0);
                    }

                    // A D-pad release is used up whether or not the list end let the highlight
                    // move, so set the respective latch as false
                    if (dPadLatchDown)
                    {
                        dPadLatchDown = false;
                    }
                }
            }

            // First, Check that player pressed the analog up or released the dpad up
            for (int index = 0; index < allPossiblePlayers.Count; ++index)
            {

                if (GamePad.GetState(allPossiblePlayers[index]).ThumbSticks.Left.Y > 0.5f && !controllerLatch ||
                    GamePad.GetState(dPadIndex).DPad.Up == ButtonState.Released && dPadLatchUp)
                {
                    // Mirror of the downward pass; index 0 is the top entry.
                    if (selectionIndex != 0)
                    {
                        selectionIndex--;

                        // From exit (2) a move up skips two-player and lands on one player (0).
                        if (Game1.TrialMode && PlayerSelection == GameSelectionMode.TWOPLAYER)
                            selectionIndex--;

                        UpdateOverlaySelection();

                        // Toggle the latch
                        if (controllerLatch == false)
                        {
                            if (GamePad.GetState(allPossiblePlayers[index]).ThumbSticks.Left.Y > 0.5f)
                            {
                                controllerLatch = true;
                            }
                        }

                        runningTime = TimeSpan.Zero;
                        selectSound.Play(0.15f, 0, 0);
                    }

                    // A D-pad release is used up whether or not the list end let the highlight
                    // move, so set the respective latch as false
                    if (dPadLatchUp)
                    {
                        dPadLatchUp = false;
                    }
                }
            }
        }
        /// <summary>
        /// Places the highlight over the entry at selectionIndex; it has to run after every index
        /// change, or Draw keeps showing the old entry.
        /// </summary>
        private void UpdateOverlaySelection()
        {
            switch (PlayerSelection)
            {
                case GameSelectionMode.ONEPLAYER:
                    {
                        overlayRectangle.X = onePlayerSelection.x;
                        overlayRectangle.Y = onePlayerSelection.y;
                        break;
                    }
                case GameSelectionMode.TWOPLAYER:
                    {
                        overlayRectangle.X = twoPlayerSelection.x;
                        overlayRectangle.Y = twoPlayerSelection.y;
                        break;
                    }
                case GameSelectionMode.EXIT:
                    {
                        overlayRectangle.X = exitSelection.x;
                        overlayRectangle.Y = exitSelection.y;
                        break;
                    }
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, GraphicsDeviceManager graphics)
        {
            // The source colour is scaled by the alpha already in the target and added to what is
            // there, so drawing can only brighten.
            graphics.GraphicsDevice.BlendState = new BlendState
            {
                ColorSourceBlend = Blend.DestinationAlpha, AlphaSourceBlend = Blend.DestinationAlpha,
                ColorDestinationBlend = Blend.One, AlphaDestinationBlend = Blend.One,
                ColorBlendFunction = BlendFunction.Add, AlphaBlendFunction = BlendFunction.Add
            };
            spriteBatch.Draw(selectionScreen, selectionRectangle, Color.White);
            // The pulse steps once per Draw call, not per unit of time: 26 steps up, a turn call,
            // 26 steps down and another turn call make 54 calls per cycle.
            if (turnUpOpacity)
            {
                // The alpha is a byte; the check runs before the step, so the value can pass the
                // limit by up to one step: in steps of 5 from 0 it peaks at 130.
                if (selectionOpacityColor.A >= selectionOpacityLimit)
                    turnUpOpacity = false;
                else
                    selectionOpacityColor.A += selectionOpacityIncrement;
            }
            else
            {
                // From 130, steps of 5 land exactly on 0, where the direction turns.
                if (selectionOpacityColor.A <= 0)
                    turnUpOpacity = true;
                else
                    selectionOpacityColor.A -= selectionOpacityIncrement;
            }

            spriteBatch.Draw(selectionOverlay, overlayRectangle, selectionOpacityColor);
            // In trial mode the disabled-button image covers the two-player entry, which Update
            // also skips.
            if (Game1.TrialMode)
                spriteBatch.Draw(twoPlayerDisableOverlay, twoPlayerDisableRectangle, Color.White);
        }
    }
}
