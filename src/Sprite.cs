using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Deception
{
    /// <summary>
    /// As a struct, an AnimationPlayer held in a field is changed in place; a copy would keep its
    /// own frame and time.
    /// </summary>
    public struct AnimationPlayer
    {
        Animation animation;

        private int frameIndex;

        private float time;

        public Animation Animation
        {
            get { return animation; }
        }

        public int FrameIndex
        {
            get { return frameIndex; }
        }

        public Vector2 Origin
        {
            get { return new Vector2(Animation.FrameWidth / 2f, Animation.FrameHeight / 2f); }
        }

        public void PlayAnimation(Animation animation)
        {
            // Replaying the same animation keeps the current frame instead of restarting it.
            if (this.Animation == animation)
                return;

            this.animation = animation;

            this.frameIndex = 0;

            this.time = 0.0f;

        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, float rotation, SpriteEffects spriteEffects, float depth)
        {
            if (Animation == null)
                throw new NotSupportedException("No animation is currently playing.");

            // Update the animation
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Several frames may be skipped in one call when a long frame time has built up,
            // keeping playback tied to elapsed time.
            while (time > Animation.FrameTime)
            {
                time -= Animation.FrameTime;

                // Advance the frame index; looping if so
                if (Animation.IsLooping)
                    frameIndex = (frameIndex + 1) % Animation.FrameCount;

                else

                    // Otherwise advance the frame index up to the end
                    frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
            }

            // Find the animation rectangle
            Rectangle frameAnimation = new Rectangle(FrameIndex * Animation.FrameWidth, 0, Animation.FrameWidth,
                Animation.FrameHeight);

            // Drawing around Origin centres the frame on position, which is why collision boxes
            // offset by half the image size.
            spriteBatch.Draw(Animation.Texture, position, frameAnimation, Color.White, rotation, Origin, 1.0f, spriteEffects,
                depth );
        }
    }
    /// <summary>
    ///   Used as the abstract class for all the sprites that the player can pick up
    ///   or who are hazardous when the players are near
    /// </summary>
    public abstract class Sprite
    {
        #region Static Variables
        /// <summary>
        /// A decoy costs this many times its point value.
        /// </summary>
        public const int COST_MULTIPLER = 3;
        private const float SCALE_FACTOR = 2f;
        #endregion
        #region Local Variables
        #region Vars
        Vector2 position;       // The x-y position
        Vector2 targetpos;      // The target position
        Vector2 velocity;       // The speed of the sprite that defines how fast it moves
        int pointValue;        // The # of points the sprite is worth when it is picked up
        int lossPoints;         // The number of points to be lost when this sprite hits a player
        int timeFrozen;         // The amount of time the player gets frozen if they enter is is a bad Sprite
        bool isDead;            // State of the sprite - Is It Alive or Dead?
        bool isLegit;           // The variable used to determine if the sprite is good or bad
        private Level level;
        #endregion
        #region Trigger Function
        // The player that set this sprite, who is immune to it
        PlayerIndex playerIndex;
        #endregion
        #region Increasing Weight With Each Sprite
        float weightMultipler;
        #endregion
        #endregion

        #region Sprite Animation

        protected Texture2D texture;

        protected Animation spriteAnimation;

        protected AnimationPlayer animationPlayer;

        #endregion

        #region Singletons
        // Sounds for each approriate sprite

        #region PickupSounds
        protected SoundEffect playerPickup;            // The sound effect to be played when picked up by player
        #endregion
        #region Negative Effect Sounds
        protected SoundEffect damageSound;              // Played whenever the player hits this sprite 
        #endregion
        #endregion
        #region Draw Rectangle
        // The drawing rectangle for the sprite
        protected Rectangle drawRectangle;
        #endregion

        abstract public void LoadContent();

        #region Constructor
        public Sprite(Level level, float x, float y)
        {
            #region Determine Legitimacy Bit For Trigger
            this.level = level;
            IsLegit = true;
            #endregion

            #region Is Dead Bit?
            IsDead = false;
            #endregion

            #region Determine the player index that it is initialised to
            // PlayerIndex.Four is the default owner, so player four is also immune to a hostile
            // sprite that no one set.
            SetByPlayer = PlayerIndex.Four;
            #endregion

            #region Pos
            Position = new Vector2(x, y);
            #endregion

            #region Target Pos
            TargetPosition = new Vector2(x, y);
            #endregion

            #region Velocity
            Velocity = new Vector2(0.0f, 0.0f);
            #endregion

            #region Load SpriteBin
            // The bin must be known before LoadContent, since moves between bins are tracked from
            // this starting value.
            LevelBin = Level.GetClosestBin(Position);
            #endregion

            #region Load Content
            // Calling the abstract LoadContent runs subclass code before the subclass constructor
            // body, so it must not depend on values that constructor sets.
            LoadContent();
            #endregion
        }
        #endregion

        #region Update Function
        /// <summary>
        /// The order is velocity, then bin bookkeeping on the old position, then movement, then the
        /// bounds check and collision test at the new position.
        /// </summary>
        public void Update(int totalTicks, int tickIncrement)
        {
            setVelocity();

            // Move the sprite over to a new bin when it crosses into one
            int closestBin = level.GetClosestBin(Position);
            if (closestBin != LevelBin)
            {
                // The level's bin counts are passed PointValue when a sprite crosses bins, keeping
                // per-bin totals matched to the sprite's worth.
                level.updateSpriteBinCount(LevelBin, closestBin, PointValue);
                LevelBin = closestBin;
            }

            position = Vector2.Add(position, velocity);

            // Kill the sprite once it leaves the playing field
            if (position.X > Level.MAX_GAME_WIDTH || position.X < 0.0f ||
                position.Y > Level.MAX_GAME_HEIGHT || position.Y < 0.0f)
            {
                IsDead = true;
            }

            Player player = checkCollisions();
            if (player != null)
            {
                collideAction(player);
            }
        }
        #endregion

        #region Targeting algorithm functions
        /// <summary>
        /// The pull grows with distance d roughly as 2·d/((d+2)²·0.01); at d=8 this is 16/1.0 = 16
        /// units per tick, along position minus target.
        /// </summary>
        public void setVelocity()
        {
            float LinearFunctionPower = 2;
            float FlatFunctionPower = 1;
            
            velocity = Vector2.Zero;

            Vector2 differenceVector = Vector2.Subtract(position, this.targetpos);
            double functionContainer = Math.Pow(LinearFunctionPower, FlatFunctionPower);
            
            Vector2 differenceSequence = Vector2.Multiply(differenceVector, (float) functionContainer);
            
            // Adding 2 keeps the divisor from being zero when the sprite sits on its target.
            double MetersFromTarget = (differenceVector.Length() + 2);
            float scaledDistance = (float) Math.Pow(MetersFromTarget, LinearFunctionPower) * 0.01f;

            velocity = velocity + Vector2.Divide(differenceSequence, scaledDistance);
            Vector2.Divide(velocity, weightMultipler);

            // NaN velocities would spread through the position, so they are reset to a stop.
            if ( float.IsNaN(velocity.X) || float.IsNaN(velocity.Y) ) 
            {
                velocity = new Vector2(0, 0);
            }
        }
        #endregion

        #region Collisions
        abstract protected Rectangle createBoundingRect( Vector2 pos, Rectangle imageBox );

        // Checks the player collisions with itself
        protected Player checkCollisions()
        {
            Rectangle spriteRect = createBoundingRect(position, drawRectangle);
            // Loop over players to check for collision
            for (int index = 0; index < level.PlayerList.Count; ++index)
            {
                // Only players in the same bin are tested, and frozen players cannot be hit or
                // collect; the first match in list order wins.
                if (level.PlayerList[index].LevelBin == LevelBin && 
                    level.PlayerList[index].BoundingRect.Intersects(spriteRect) && 
                    !level.PlayerList[index].IsFrozen)
                {
                    return level.PlayerList[index];
                }
            }
            // If no player returns null
            return null;
        }

        protected void collideAction(Player player)
        {
            if (!IsLegit)
            {
                // Hostile sprites ignore the player who set them and stay alive after touching
                // that player.
                if (playerIndex != player.Index)
                {
                    player.FreezePlayer(FreezeTime, VibeStrength);
                    player.LosePoints(LossValue);
                    damageSound.Play(0.5f, 0, 0);
                    IsDead = true;
                }
            }
            // or add player points
            else
            {
                // Good sprites give their points to any player, including the one who set them.
                player.PointsAvailable = player.PointsAvailable + PointValue;
                IsDead = true;
                playerPickup.Play(0.1f, 0, 0);
            }
        }
        #endregion

        #region Draw Function
        abstract public void Draw(GameTime gameTime, SpriteBatch spriteBatch, GraphicsDeviceManager graphics);
        #endregion
        
        #region Public Members

        #region Position
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        #endregion

        #region Target Position
        public Vector2 TargetPosition
        {
            get { return targetpos; }
            set { targetpos = value; }
        }
        #endregion

        #region Velocity
        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }
        #endregion

        #region PointValue
        public int PointValue
        {
            get { return pointValue; }
            set { pointValue = value; }
        }
        #endregion

        #region LossValue
        public int LossValue
        {
            get { return lossPoints; }
            set { lossPoints = value; }
        }
        #endregion

        #region FreezeValue
        public int FreezeTime
        {
            get { return timeFrozen; }
            set { timeFrozen = value; }
        }
        #endregion

        #region IsDead Value
        public bool IsDead
        {
            get { return isDead; }
            set { isDead = value; }
        }
        #endregion

        #region IsLegit Value
        public bool IsLegit
        {
            get { return isLegit; }
            set { isLegit = value; }
        }
        #endregion

        #region Player Value
        public PlayerIndex SetByPlayer
        {
            get { return playerIndex; }
            set { playerIndex = value; }
        }
        #endregion

        #region Get Weight Multipler
        public float WeightMultipler
        {
            get { return weightMultipler; }
            set { weightMultipler = value; }
        }
        #endregion
 
        #region Get VibeStrength Value
        public float VibeStrength
        {
            get;
            set;
        }
        #endregion

        #region Level Value
        public int LevelBin { get; set; }

        public Level Level
        {
            get { return level; }
        }
        #endregion
        #endregion
    }
}
