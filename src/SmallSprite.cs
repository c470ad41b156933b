using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Deception
{
    /// <summary>
    /// Lowest power-up tier. Level spawns one every few ticks and adds its PointValue to the total
    /// of the bin it lands in.
    /// </summary>
    public class SmallSprite : Sprite
    {
        public static int POINT_VALUE = 1;
        public static int LOSS_VALUE = 1;

        private const float WEIGHT_VALUE = 1f;
        private const float VIBE_STRENGTH = 1f;
        private const int TIME_FROZEN = 50;

        public SmallSprite(Level level, float x, float y)
            : base(level, x, y)
        {
            PointValue = POINT_VALUE;
            LossValue = LOSS_VALUE;
            VibeStrength = VIBE_STRENGTH;
            // Level advances one tick per Update call.
            FreezeTime = TIME_FROZEN; // in game ticks
        }

        public override void LoadContent()
        {
            const int FRAME_COUNT = 18;
            const float SECONDS_PER_FRAME = 0.1f;

            // 18 frames at 0.1 s each gives a 1.8 s cycle that loops.
            spriteAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/PowerUp/tier1"), FRAME_COUNT, SECONDS_PER_FRAME, true);
            // Centred on Position: a 32x32 frame at (100, 100) gives (84, 84, 32, 32).
            drawRectangle = new Rectangle((int)(Position.X - spriteAnimation.FrameWidth / 2), (int)(Position.Y - spriteAnimation.FrameHeight / 2), spriteAnimation.FrameWidth, spriteAnimation.FrameHeight);
            animationPlayer.PlayAnimation(spriteAnimation);
            playerPickup = Level.Content.Load<SoundEffect>("Sounds/tier1get");
            damageSound = Level.Content.Load<SoundEffect>("Sounds/damage");
        }

        /// <summary>
        /// Creates the region for detecting collisions with the sprite.
        /// </summary>
        /// <param name="pos">The new position of the sprite</param>
        /// <param name="imageBox">The size of the drawing rectangle</param>
        /// <returns>A rectangle around the center of the sprite</returns>
        protected override Rectangle createBoundingRect(Vector2 pos, Rectangle imageBox)
        {
            // The box starts at the image's top-left corner and is its full width and height. A
            // 64x64 image at (100, 100) gives (68, 68, 64, 64).
            Rectangle boundingRect = new Rectangle();
            Vector2 topLeft = new Vector2(pos.X - imageBox.Width / 2, pos.Y - imageBox.Height / 2);
 
            boundingRect.X = (int) topLeft.X;
            boundingRect.Y = (int) topLeft.Y;
            boundingRect.Width = imageBox.Width;
            boundingRect.Height = imageBox.Height;           
 
            return boundingRect;
        }

        /// <summary>
        /// Draws the animated sprite at its position.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, GraphicsDeviceManager graphics)
        {
             animationPlayer.Draw(gameTime, spriteBatch, Position, 0.0f, SpriteEffects.None, 1.0f);
        }
    }
}
