/*
 * Shows a centred pause menu with two options, resume and reset, and lets one controller choose
 * between them. Update moves a highlight between the options with the left stick or D-pad, and
 * records a choice when A is pressed and then released. CheckResume then tells whether resume
 * (true) or reset (false) was picked. Draw paints the menu and a pulsing highlight over the
 * current option. Callers set ControllingPlayer, watch IsSelectionMade, and call resetState before
 * reopening the menu.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Deception
{
    class PauseState
    {
        /// <summary>
        /// Holds the screen-space top-left corner of an option's highlight.
        /// </summary>
        public struct PauseSelectionOrigin
        {
            public int x;
            public int y;
        }

        Texture2D pauseScreen;
        Texture2D pauseOverlay;
        Rectangle pauseRectangle;
        Rectangle overlayRectangle;

        int overlayExtensionX;
        int overlayExtensionY;

        int relativeOriginX;
        int relativeOriginY;

        ContentManager content;

        PauseSelectionOrigin resumeGameSelection;
        PauseSelectionOrigin resetGameSelection;

        PlayerIndex index;

        /// <summary>
        /// triggerResume doubles as the current highlight position: true means the resume option is
        /// highlighted.
        /// </summary>
        bool triggerResume = true;
        bool buttonALatch = false;
        bool playerMadeSelection = false;
        /// <summary>
        /// The highlight alpha climbs by selectionOpacityIncrement per Draw until it reaches
        /// selectionOpacityLimit, then falls back to zero.
        /// </summary>
        int selectionOpacityLimit = 128;
        byte selectionOpacityIncrement = 5;
        Color selectionOpacityColor = new Color(255, 255, 255, 0);
        bool turnUpOpacity = true;
        SoundEffect selectSound;

        public bool CheckResume
        {
            get { return triggerResume; }
            set { triggerResume = value; }
        }

        public ContentManager Content
        {
            get { return content; }
        }

        public PlayerIndex ControllingPlayer
        {
            get { return index; }
            set { index = value; }
        }

        public bool IsSelectionMade
        {
            get { return playerMadeSelection; }
        }

        public PauseState(ContentManager manager, int globalOriginX, int globalOriginY)
        {
            content = manager;

            pauseScreen = Content.Load<Texture2D>("Screens/pausescreen");
            pauseOverlay = Content.Load<Texture2D>("Screens/pauseoverlay");

            /*
             * The attempt here is to center the pause image to the middle of the screen.
            */
            relativeOriginX = globalOriginX/2 - pauseScreen.Width/2;
            // Halving both sizes centres the image. For example, a 1280-wide screen and a 600-wide
            // image give an origin x of 640 - 300 = 340. The option positions below are offsets
            // from this origin.
            relativeOriginY = globalOriginY/2 - pauseScreen.Height/2;

            // Both highlights sit 160 pixels in from the image's left edge, with the reset option
            // 70 pixels below resume.
            resumeGameSelection.x = relativeOriginX + 160;
            resumeGameSelection.y = relativeOriginY + 158;

            resetGameSelection.x = relativeOriginX + 160;
            resetGameSelection.y = relativeOriginY + 228;

            pauseRectangle = new Rectangle(relativeOriginX, relativeOriginY, pauseScreen.Width, pauseScreen.Height);

            overlayRectangle = new Rectangle(resumeGameSelection.x, resumeGameSelection.y, pauseOverlay.Width, pauseOverlay.Height);

            index = PlayerIndex.One;

            selectSound = content.Load<SoundEffect>("Sounds/tier1get");
        }

        /// <summary>
        /// Puts the highlight back on resume and clears the choice and the A latch. The highlight's
        /// pulse phase carries over.
        /// </summary>
        public void resetState()
        {
            triggerResume = true;
            overlayRectangle = new Rectangle(resumeGameSelection.x, resumeGameSelection.y, pauseOverlay.Width, pauseOverlay.Height);
            playerMadeSelection = false;
            buttonALatch = false;
        }

        public void Update(GameTime gameTime)
        {
            // After a choice, input is ignored until resetState is called.
            if (playerMadeSelection)
            { 
                return;
            }

            // Moving down only acts while resume is highlighted, so holding the stick plays the
            // sound once rather than every frame; the up branch works the same way.
            if (GamePad.GetState(this.ControllingPlayer).ThumbSticks.Left.Y < -0.5f || GamePad.GetState(this.ControllingPlayer).DPad.Down == ButtonState.Pressed)
            {
                if (CheckResume == true)
                {
                    overlayRectangle = new Rectangle(resetGameSelection.x, resetGameSelection.y, pauseOverlay.Width, pauseOverlay.Height);
                    CheckResume = false;

                    selectSound.Play( 0.15f, 0, 0 );
                }
            }

            if (GamePad.GetState(this.ControllingPlayer).ThumbSticks.Left.Y > 0.5f || GamePad.GetState(this.ControllingPlayer).DPad.Up == ButtonState.Pressed)
            {
                if (CheckResume == false)
                {
                    overlayRectangle = new Rectangle(resumeGameSelection.x, resumeGameSelection.y, pauseOverlay.Width, pauseOverlay.Height);
                    CheckResume = true;
                    
                    selectSound.Play(0.15f, 0, 0);
                }
            }

            // A is handled as press then release: the latch arms on the press and the choice is
            // made on the release.
            if (GamePad.GetState(ControllingPlayer).Buttons.A == ButtonState.Pressed && buttonALatch == false)
            {
                buttonALatch = true;
            }
            
            if (GamePad.GetState(this.ControllingPlayer).Buttons.A == ButtonState.Released && buttonALatch == true)
            {
                buttonALatch = false;
                playerMadeSelection = true;   
            }
        }

        /// <summary>
        /// Draw also advances the highlight pulse, so the pulse speed follows the draw rate rather
        /// than game time. The blend state set here scales each incoming colour by the alpha
        /// already in the render target and adds it to the existing colour.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, GraphicsDeviceManager graphics)
        {
            //Set customized blending
            graphics.GraphicsDevice.BlendState = new BlendState
            {
                ColorSourceBlend = Blend.DestinationAlpha, AlphaSourceBlend = Blend.DestinationAlpha,
                ColorDestinationBlend = Blend.One, AlphaDestinationBlend = Blend.One,
                ColorBlendFunction = BlendFunction.Add, AlphaBlendFunction = BlendFunction.Add
            };


            spriteBatch.Draw(pauseScreen, pauseRectangle, Color.White);

            // For example, from 0 the alpha rises by 5 per frame to 130, where the >= 128 check
            // flips the direction, then falls back to 0 and flips again, about 54 Draw calls per
            // cycle. Both ends are multiples of 5, so the byte never wraps.
            if( turnUpOpacity == true )
            {
                if( selectionOpacityColor.A >= selectionOpacityLimit )
                {
                    turnUpOpacity = false;
                }
                else
                {
                    selectionOpacityColor.A += selectionOpacityIncrement;
                }
            }
            else
            {
                if( selectionOpacityColor.A <= 0 )
                {
                    turnUpOpacity = true;
                }
                else
                {
                    selectionOpacityColor.A -= selectionOpacityIncrement;
                }
            }

            // The highlight is drawn over the current option, tinted white with the pulsing alpha.
            spriteBatch.Draw(pauseOverlay, overlayRectangle, selectionOpacityColor);
        }
    }
}
