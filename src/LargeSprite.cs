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
    /// <summary>
    /// This sprite class represents the points a player gets
    /// for mining the biggest ore resource
    /// 
    /// </summary>
    public class LargeSprite : Sprite
    {
        /// <summary>
        /// LOSS_VALUE and POINT_VALUE feed the base Sprite's LossValue and PointValue; how they are
        /// used is decided there.
        /// </summary>
        public static int LOSS_VALUE = 200;      // The subtractional value from a larger crystal ore.
        static float WEIGHT_VALUE = 200f;        // Mass of the object. User for the boss rock sprite knockback

        public const int POINT_VALUE = 20;       // The value of the crystal ore.
        static float VIBE_STRENGTH = 1f;         // Controller vibration intensity while mining
        /// <summary>
        /// Stored as FreezeTime on the base Sprite; its unit is set there.
        /// </summary>
        static int TIME_FROZEN = 75;             // time for which the lasers freeze after a successful hit

        /// <summary>
        /// Constructor for the large sized sprite
        /// </summary>
        /// <param name="level">The 2D array representing a level in the game</param>
        /// <param name="x">Crystal x position </param>
        /// <param name="y">Crystal y position </param>
        public LargeSprite(Level level, float x, float y)
            :
            base(level, x, y)
        {
            PointValue = POINT_VALUE;
            LossValue = LOSS_VALUE;

            VibeStrength = VIBE_STRENGTH;
            FreezeTime = TIME_FROZEN;
        }

        public override void LoadContent()
        {
            // 30 frames at 0.03 s per frame make a loop of about 0.9 s.
            int frameCount = 30;
            float frameTime = .03f;
            spriteAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/PowerUp/tier3"), frameCount, frameTime, true);
            animationPlayer.PlayAnimation(spriteAnimation);
            // drawRectangle starts at the top-left of Position, but the collision box below and
            // the drawing are centred on Position.
            drawRectangle = new Rectangle((int)Position.X, (int)Position.Y, spriteAnimation.FrameWidth, spriteAnimation.FrameHeight);
            playerPickup = Level.Content.Load<SoundEffect>("Sounds/tier3get");
            damageSound = Level.Content.Load<SoundEffect>("Sounds/damage");

        }

        /// <summary>
        /// Centres the box on pos. An image of 64 by 64 at (100,100) gives a box at (68,68) that is
        /// 64 by 64.
        /// </summary>
        protected override Rectangle createBoundingRect(Vector2 pos, Rectangle imageBox)
        {
            Rectangle r = new Rectangle();
            Vector2 off = new Vector2(pos.X - imageBox.Width / 2, pos.Y - imageBox.Height / 2);

            r.X = (int)off.X;
            r.Y = (int)off.Y;
            r.Width = imageBox.Width;
            r.Height = imageBox.Height;
            return r;
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, GraphicsDeviceManager graphics)
        {
            animationPlayer.Draw(gameTime, spriteBatch, Position, 0f, SpriteEffects.None, 1f);
        }

    }
}
