/*
 * Defines one kind of collectible Sprite. The constructor fills the base scoring, loss, vibration
 * and freeze values from its constants, LoadContent builds a 30-frame looping animation and loads
 * its sounds, and both the collision box and the drawing treat Position as the sprite's centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Deception
{
    public class MediumSprite : Sprite
    {
        const float WEIGHT_VALUE = 100.0f;
        static public int LOSS_VALUE = 100;
        public const int POINT_VALUE = 5;
        const float VIBE_STRENGTH = 1.0f;
        const int TIME_FROZEN = 45;

        #region Constructor Destructor
        /// <summary>
        /// The Sprite constructor calls LoadContent before this body runs, so LoadContent can use
        /// only what the base has already set, such as Level and Position.
        /// </summary>
        public MediumSprite(Level level, float x, float y)
            : base( level, x, y)
        {
            #region Initialize Game Element Values
            PointValue = POINT_VALUE;
            LossValue = LOSS_VALUE;
            VibeStrength = VIBE_STRENGTH;
            FreezeTime = TIME_FROZEN;
            #endregion
        }
        #endregion

        #region Load Content
        public override void LoadContent()
        {
            // 30 frames at 0.05 s each give a 1.5 s loop, and each frame is the texture width
            // divided by 30.
            int frames = 30;
            
            float animationFrameTime = 0.05f;

            // Load the animation
            spriteAnimation = new Animation(this.Level.Content.Load<Texture2D>("Sprites/PowerUp/tier2"), frames, animationFrameTime, true);

            animationPlayer.PlayAnimation(spriteAnimation);

            // Sized to one frame; the base collision check passes it to createBoundingRect, which
            // uses only its size.
            this.drawRectangle = new Rectangle((int)this.Position.X, (int)this.Position.Y,
                spriteAnimation.FrameWidth, spriteAnimation.FrameHeight);

            #region Load Sound Effects
            playerPickup = Level.Content.Load<SoundEffect>("Sounds/tier2get");
            damageSound = Level.Content.Load<SoundEffect>("Sounds/damage");
            #endregion
        }
        #endregion

        #region Collision Rect
        protected override Rectangle createBoundingRect(Vector2 pos, Rectangle imageBox)
        {
            Rectangle collisionBox = new Rectangle();

            // Shifts from the sprite's centre to its top-left; the box is then the whole image,
            // so a 64x64 frame at (100,100) gives (68,68, 64x64).
            Vector2 newOriginPosistion = new Vector2(pos.X - (imageBox.Width/2),
                pos.Y - (imageBox.Height/2));

            collisionBox.X = (int) newOriginPosistion.X;
            collisionBox.Y = (int) newOriginPosistion.Y;
            collisionBox.Width = imageBox.Width;
            collisionBox.Height = imageBox.Height;

            return collisionBox;
        }
        #endregion

        #region Draw
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, GraphicsDeviceManager graphics)
        {
            // The player draws around the frame's centre, so Position is the sprite's middle,
            // matching the collision box; the layer depth is 1.
            animationPlayer.Draw(gameTime, spriteBatch, Position, 0.0f, SpriteEffects.None, 1.0f);
        }
        #endregion
    }
}
