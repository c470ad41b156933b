using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Deception
{
    /// <summary>
    /// The player sprite and basic functions
    /// </summary>
    public class Player
    {

        /// <summary>
        /// The player enum for which color is controlling
        /// </summary>
        public enum PlayerColor { GOLD, RED };

        /// <summary>
        /// The bright state of the sprite given amount of points
        /// </summary>
        private enum BrightState { FirstStage, SecondStage, ThirdStage };


        /// <summary>
        /// Points needed for each brightness stage. 60 or more is the third stage, 15 to 59 the
        /// second, and anything below 15 the first.
        /// </summary>
        protected const int SECOND_STAGE_LIMIT = 15;
        protected const int THIRD_STAGE_LIMIT = 60;

        private PlayerIndex index;
        private int currentBin ;
        protected bool opponentDecoyFlag;
        protected Level level;
        protected List<Beam> beamList = new List<Beam>();

        protected Vector2 mpos;
        protected float shakeRotRange = .5f;
        protected float mrot;

        protected bool isFrozen;
        protected int freezeLength;
        protected float freezeRot;
        protected float shakeRotLimit;
        /// <summary>
        /// Caps how far the player turns per call, in radians. The shake while frozen also steps by
        /// this amount.
        /// </summary>
        private float mMaxAngularVelocity ;
        /// <summary>
        /// Pixels moved per update when the thumbstick is fully tilted on an axis.
        /// </summary>
        private float speedDampener;
        protected bool shakeToRight;

        /// <summary>
        /// The player ID for key controlling
        /// </summary>
        protected int playerNumber = -1;

        private RotatedRectangle boundingRect ;
        /// <summary>
        /// Top-left corner of the bounding rectangle, which is centred on mpos.
        /// </summary>
        private Vector2 spriteOrigin;

        //These values decide the size of the explosion for losing points
        private int innerBlastRadius = 50;
        private int outerBlastRadius = 100;

        /// <summary>
        /// Latch that allows only one decoy per button press. It is cleared only once both X and A
        /// are released.
        /// </summary>
        private bool safetyOn;

        /// <summary>
        /// True while the player overlaps a portal. This stops a second teleport back from the
        /// destination portal.
        /// </summary>
        protected bool isTeleporting;
        protected bool isHittingWall;

        private Animation firstStateAnimation;
        private Animation secondStateAnimation;
        private Animation thirdStateAnimation;
        private AnimationPlayer animationPlayer;

        private SoundEffect deceptorSet;

        private BrightState currentStage;
        private SoundEffectInstance motionSound;

        private int totalPoints;
        private string name;
       
        #region Accessors
        /// <summary>
        /// The controller index of which controller
        /// </summary>
        public PlayerIndex Index
        {
            get { return index; }
            set { index = value; }
        }

        public bool IsFrozen
        {
            get { return isFrozen; }
            set { isFrozen = value; }
        }

        /// <summary>
        /// Get the bin that the player is currently in
        /// </summary>
        public int LevelBin
        {
            get { return currentBin; }
        }

        public List<Beam> SensorBeams
        {
            get { return beamList; }
        }

        public bool DecoyDroppedByOpponent
        {
            get { return opponentDecoyFlag; }
            set { opponentDecoyFlag = value; }
        }

       

        /// <summary>
        /// Gets and sets the total points available
        /// </summary>
        public int PointsAvailable
        {
            get { return totalPoints; }
            set { totalPoints = value; }
        }
        public String PlayerName
        {
            get { return name; }
            set { name = value; }
        }
        #endregion

        /// <summary>
        /// Constructor that loads content and initializes values
        /// </summary>
        /// <param name="gameLevel">The level currently being used in the game</param>
        /// <param name="playerNum">The index of the controller(0-3)</param>
        /// <param name="color">The color of the player</param>
        public Player(Level gameLevel, PlayerIndex playerNum, PlayerColor color)
        {
            // LoadContent must run before Init. Init sizes the bounding rectangle from the frame
            // size of the animation that LoadContent starts playing.
            LoadContent(gameLevel, playerNum, color);
            Init(color);
        }

        /// <summary>
        /// A method that sets up content
        /// </summary>
        /// <param name="gameLevel">The level currently being used in game</param>
        /// <param name="playerIndex">The controller's index(0-3)</param>
        /// <param name="color">The color of the player</param>
        protected void LoadContent(Level gameLevel, PlayerIndex playerIndex, PlayerColor color)
        {
            level = gameLevel;
            index = playerIndex;
            const int frames = 30;
            const float animationTime = .03f;

            if (color == PlayerColor.GOLD)
            {
                firstStateAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/player1bright"), frames, animationTime, true);
                secondStateAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/player1brighter"), frames, animationTime, true);
                thirdStateAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/player1brightest"), frames, animationTime, true);
            }
            else if (color == PlayerColor.RED)
            {
                firstStateAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/player2bright"), frames, animationTime, true);
                secondStateAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/player2brighter"), frames, animationTime, true);
                thirdStateAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/player2brightest"), frames, animationTime, true);
            }
            // Starts on the first stage so getInitRectangle has frame dimensions to read.
            animationPlayer.PlayAnimation(firstStateAnimation);
            deceptorSet = level.Content.Load<SoundEffect>("Sounds/deceptorset");
        }

        /// <summary>
        /// Gets the current position
        /// </summary>
        /// <returns>position as Vector2</returns>
        public Vector2 GetPosition()
        {
            return mpos;
        }

        /// <summary>
        /// Gets the current rotation
        /// </summary>
        /// <returns>rotation value as float(radians)</returns>
        public float GetRotation()
        {
            return mrot;
        }

        /// <summary>
        /// Initizes values
        /// </summary>
        /// <param name="color">the color of the player</param>
        public void Init(PlayerColor color)
        {
            speedDampener = 9.0f;
            mMaxAngularVelocity = .3f;
            PointsAvailable = 0;

            safetyOn = false;
            currentStage = BrightState.FirstStage;

            if (color == PlayerColor.GOLD)
            {
                mpos = new Vector2(300, 300);
                PlayerName = "Player 1";
                playerNumber = 1;
            }
            else if (color == PlayerColor.RED)
            {
                mpos = new Vector2(900, 300);
                PlayerName = "Player 2";
                playerNumber = 2;
            }
            // The rectangle is centred on the starting position with rotation 0, matching mrot
            // below.
            boundingRect = new RotatedRectangle(getInitRectangle(), 0);
            mrot = 0f;
            // The bin must be valid from the start, because the AI indexes its memory list with
            // LevelBin.
            currentBin = level.GetClosestBin(mpos);
        }

        private Rectangle getInitRectangle()
        {
            spriteOrigin = new Vector2();
            spriteOrigin.X = mpos.X - animationPlayer.Animation.FrameWidth / 2;
            spriteOrigin.Y = mpos.Y - animationPlayer.Animation.FrameHeight / 2;
            return new Rectangle((int)spriteOrigin.X, (int)spriteOrigin.Y,
                animationPlayer.Animation.FrameWidth, animationPlayer.Animation.FrameHeight);
        }

        /// <summary>
        /// This method controls how the controllers function, checks for keys, updates stage of the 
        /// sprite, and updates whatever powerups it has.
        /// </summary>
        /// <param name="totalTicks">the total number of ticks</param>
        /// <param name="tickIncrement">the incremental amount of ticks since last method call</param>
        public virtual void Update(int totalTicks, int tickIncrement)
        {
            //Depending on if the player is frozen or not. If the player is frozen( hit by a decoy), it will 
            //shake and eventually go back to normal. The player cannot control their movements while frozen.
            if (isFrozen)
            {
                // Freeze time counts down in ticks. It ends on the first update where it reaches
                // zero or below.
                freezeLength -= tickIncrement;
                shakeFrozenPlayer();
                if (freezeLength <= 0)
                {
                    UnFreezePlayer();
                }
            }
            else
            {
                // Stick input is ignored while frozen, but the decoy buttons below are still read.
                UpdatePosition(GamePad.GetState(index).ThumbSticks.Left.X, GamePad.GetState(index).ThumbSticks.Left.Y);
                // Orientation is only updated when the stick is off centre. A released stick keeps
                // the last heading instead of snapping to an angle.
                if (GamePad.GetState(index).ThumbSticks.Left.X != 0 || GamePad.GetState(index).ThumbSticks.Left.Y != 0)
                {
                    SetOrientation(GamePad.GetState(index).ThumbSticks.Left.X, GamePad.GetState(index).ThumbSticks.Left.Y);

                }
            }

            //If button is pressed, create decoy explosion

            //Level 2 decoy
            if (GamePad.GetState(index).Buttons.X == ButtonState.Pressed && safetyOn == false)
            {
                safetyOn = true;
                DropLargeSprite(mpos.X, mpos.Y);
            }
            //Level 1 decoy
            else if (GamePad.GetState(index).Buttons.A == ButtonState.Pressed && safetyOn == false)
            {
                safetyOn = true;
                DropMediumSprite(mpos.X, mpos.Y);
            }

            //this is the safety to reset the decoy when a button is released
            if (safetyOn == true && GamePad.GetState(index).Buttons.X == ButtonState.Released)
            {
                if (GamePad.GetState(index).Buttons.A == ButtonState.Released)
                {
                    safetyOn = false;
                }
            }

            //update the sensor beam, the array mirrors the player's position
            updateStage();
            // The beams follow the player's position and rotation and have their supply reset
            // every frame.
            for (int i = 0; i < SensorBeams.Count; i++)
            {
                SensorBeams[i].Position = mpos;
                SensorBeams[i].Rotation = mrot;
                SensorBeams[i].OreSupply = 0;
            }
            // The opponent-decoy flag is cleared at the end of this player's own update, so it
            // only lasts until this player's next Update.
            if (DecoyDroppedByOpponent)
            {
                DecoyDroppedByOpponent = false;

            }
        }

        /// <summary>
        /// A method that keeps track of the player's position(movement)
        /// </summary>
        /// <param name="x">The x axis value for thumbstick(-1 to 1)</param>
        /// <param name="y">The y axis value for thumbstick(-1 to 1)</param>
        public void UpdatePosition(float x, float y)
        {
            // Ignores input outside the thumbstick range of -1 to 1. The AI relies on passing a
            // unit vector so it stays within this range.
            if (x < -1 || x > 1 || y < -1 || y > 1)
                return;
            Vector2 posUpdate = new Vector2();
            posUpdate.X = x * speedDampener;
            // Thumbstick Y is positive when pushed up, while screen Y grows downward, so the value
            // is negated.
            posUpdate.Y = -1.0f * y * speedDampener;
            isHittingWall = false;
            // X and Y are tested separately, so a diagonal move into a wall still slides along it
            // on the free axis.
            if (hittingWallX(posUpdate))
            {
                posUpdate.X = 0;
                isHittingWall = true;
            }
            if (hittingWallY(posUpdate))
            {
                posUpdate.Y = 0;
                isHittingWall = true;
            }
            mpos += posUpdate;
            // Keeps the bounding rectangle centred on the new position.
            boundingRect.X = (int)(mpos.X - animationPlayer.Animation.FrameWidth / 2);
            boundingRect.Y = (int)(mpos.Y - animationPlayer.Animation.FrameHeight / 2);

            // The Y portal check only runs when the X check found a portal, because of the
            // short-circuit &&. Both calls can teleport as a side effect.
            isTeleporting = hittingPortalX(posUpdate) && hittingPortalY(posUpdate);
            if (level.WorldWrap)
            {
                handleWorldWrap();
            }
            
            // The bin is recomputed after any teleport or wrap, so it matches the final position.
            currentBin = level.GetClosestBin(mpos);
        }

        /// <summary>
        /// A method that updates the orientation of the player
        /// </summary>
        /// <param name="x">The x axis value</param>
        /// <param name="y">The y axis value</param>
        public void SetOrientation(float x, float y)
        {
            if (x < -1 || x > 1 || y < -1 || y > 1)
                return;

            Vector2 thumbStickHeading = new Vector2();
            // X is negated and 90 degrees subtracted so that rotation 0 points up the screen and
            // angles grow clockwise. Stick up (0,1) gives Atan2(1,0) - pi/2 = 0. Stick right (1,0)
            // gives Atan2(0,-1) - pi/2 = pi/2.
            thumbStickHeading.X = -1.0f * x;
            thumbStickHeading.Y = y;


            //Find the new angle
            float desiredAngle = (float)Math.Atan2(thumbStickHeading.Y, thumbStickHeading.X) - MathHelper.PiOver2;

            float rotDifference = desiredAngle - mrot;

            //Make sure we use the shortest change (45 instead of 315)
            while (rotDifference > Math.PI)
            {
                rotDifference -= MathHelper.TwoPi;
            }
            while (rotDifference < -Math.PI)
            {
                rotDifference = MathHelper.TwoPi + rotDifference;
            }

            //Limit against max angular velocity
            if (rotDifference < -mMaxAngularVelocity)
            {
                rotDifference = -mMaxAngularVelocity;
            }
            else if (rotDifference > mMaxAngularVelocity)
            {
                rotDifference = mMaxAngularVelocity;
            }
            mrot += rotDifference;
            // The bounding rectangle is rotated by the same amount so it stays aligned with the
            // sprite.
            boundingRect.Rotation += rotDifference;
            mrot = normalizeRot(mrot);
        }

        /// <summary>
        /// Creates the large sprite drop
        /// </summary>
        /// <param name="x">x of position</param>
        /// <param name="y">y of position</param>
        public void DropLargeSprite(float x, float y)
        {
            LargeSprite newLarge = new LargeSprite(level, x, y);
            // A decoy costs three times its point value. The comparison is strict, so the player
            // must hold more than the cost, and nothing happens otherwise.
            int pointLoss = newLarge.PointValue * Sprite.COST_MULTIPLER;

            if (pointLoss < PointsAvailable)
            {
                PointsAvailable -= pointLoss;
                // Marked as not legit and tagged with the owner's controller, so the level can
                // tell it apart from real sprites.
                newLarge.IsLegit = false;
                newLarge.SetByPlayer = index;
                level.addLargeSprite(newLarge);

                deceptorSet.Play(.5f,0,0);
                // Every other player is told that a decoy was dropped. The AI reacts to this flag
                // in UpdateAnger.
                for (int i = 0; i < level.PlayerList.Count; i++)
                {
                    if (level.PlayerList[i] != this)
                    {
                        level.PlayerList[i].DecoyDroppedByOpponent = true;
                    }
                }
            }

        }

        /// <summary>
        /// Creates the medium sprite drop
        /// </summary>
        /// <param name="x">x of position</param>
        /// <param name="y">y of position</param>
        public void DropMediumSprite(float x, float y)
        {
            MediumSprite newMedium = new MediumSprite(level, x, y);
            // Same cost rule as the large decoy: three times the point value, with strictly more
            // points required.
            int pointLoss = newMedium.PointValue * Sprite.COST_MULTIPLER;

            if (pointLoss < PointsAvailable)
            {
                PointsAvailable -= pointLoss;
                newMedium.IsLegit = false;
                newMedium.SetByPlayer = index;
                level.addMediumSprite(newMedium);

                deceptorSet.Play(.5f, 0, 0);
                for (int i = 0; i < level.PlayerList.Count; i++)
                {
                    if (level.PlayerList[i] != this)
                    {
                        level.PlayerList[i].DecoyDroppedByOpponent = true;
                    }
                }
            }
        }

        /// <summary>
        /// A method to update the stage, which increases brightness and size when points hit a certain amount
        /// </summary>
        protected void updateStage()
        {
            // Re-evaluated every frame, so losing points also dims the player back down.
            if (PointsAvailable >= THIRD_STAGE_LIMIT)
            {
                currentStage = BrightState.ThirdStage;
            }
            else if (PointsAvailable >= SECOND_STAGE_LIMIT)
            {
                currentStage = BrightState.SecondStage;
            }
            else
            {
                currentStage = BrightState.FirstStage;
            }

            switch (currentStage)
            {
                case BrightState.FirstStage:
                    animationPlayer.PlayAnimation(firstStateAnimation);
                    break;
                case BrightState.SecondStage:
                    animationPlayer.PlayAnimation(secondStateAnimation);
                    break;
                case BrightState.ThirdStage:
                    animationPlayer.PlayAnimation(thirdStateAnimation);
                    break;

            }
        }

        /// <summary>
        /// A method to normalize the rotation to a valid range of radians
        /// </summary>
        /// <param name="rotValue">The rotation values as radians</param>
        /// <returns>A normalized value as radians</returns>
        protected float normalizeRot(float rotValue)
        {
            // Only one correction is applied, so the input must be within one turn outside 0 to
            // 2pi. Exactly 2pi is left unchanged.
            if (rotValue > MathHelper.TwoPi) { rotValue -= MathHelper.TwoPi; }
            if (rotValue < 0) { rotValue += MathHelper.TwoPi; }
            return rotValue;
        }

        /// <summary>
        /// Gets the predicted area of the x axis position update
        /// </summary>
        /// <param name="posUpdate"></param>
        /// <returns></returns>
        private Rectangle getCheckXRect(Vector2 posUpdate)
        {
            Rectangle rect = new Rectangle();
            // The probe is half the bounding size and centred on the player, so only the core of
            // the sprite is tested against walls. It is shifted by the X movement only.
            Vector2 corner = new Vector2(mpos.X - boundingRect.Width / 4, mpos.Y - boundingRect.Height / 4);
            rect.Y = (int)corner.Y;
            rect.Width = boundingRect.Width / 2;
            rect.Height = boundingRect.Height / 2;
            if (posUpdate.X > 0)
            {
                // Fractions of a pixel are truncated, so movements under one pixel test the
                // current spot.
                rect.X = (int)corner.X + (int)posUpdate.X;
            }
            else if (posUpdate.X < 0)
            {
                rect.X = (int)corner.X - (int)(Math.Abs(posUpdate.X));
            }
            else
            {
                rect.X = (int)corner.X;
            }

            return rect;
        }

        /// <summary>
        /// Gets the predicted area of the y axis position update
        /// </summary>
        /// <param name="posUpdate"></param>
        /// <returns></returns>
        private Rectangle getCheckYRect(Vector2 posUpdate)
        {
            Rectangle rect = new Rectangle();
            // Same half-size probe as the X check, shifted by the Y movement only.
            Vector2 corner = new Vector2(mpos.X - boundingRect.Width / 4, mpos.Y - boundingRect.Height / 4);
            rect.X = (int)corner.X;
            rect.Width = boundingRect.Width / 2;
            rect.Height = boundingRect.Height / 2;
            if (posUpdate.Y > 0)
            {
                rect.Y = (int)corner.Y + (int)posUpdate.Y;
            }
            else if (posUpdate.Y < 0)
            {
                rect.Y = (int)corner.Y - (int)(Math.Abs(posUpdate.Y));
            }
            else
            {
                rect.Y = (int)corner.Y;
            }

            return rect;
        }

        /// <summary>
        /// A method that checks whether or not the position x update will hit the wall
        /// </summary>
        /// <param name="posUpdate"></param>
        /// <returns></returns>
        protected bool hittingWallX(Vector2 posUpdate)
        {
            Rectangle rect = getCheckXRect(posUpdate);
            // Returns on the first intersecting wall.
            foreach (Rectangle wallRect in level.Walls)
            {
                if (rect.Intersects(wallRect))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A method that checks whether or not the position y update will hit the wall
        /// </summary>
        /// <param name="posUpdate"></param>
        /// <returns></returns>
        protected bool hittingWallY(Vector2 posUpdate)
        {
            Rectangle rect = getCheckYRect(posUpdate);
            foreach (Rectangle wallRect in level.Walls)
            {
                if (rect.Intersects(wallRect))
                {
                    return true;
                }
            }
            return false;
        }

        private bool hittingPortalX(Vector2 posUpdate)
        {
            Rectangle rect = getCheckXRect(posUpdate);
            foreach (Level.PortalPair portalPair in level.Portals)
            {
                // Portals only trigger while the player's centre is outside the screen, so they
                // sit past the screen edges.
                if (rect.Intersects(portalPair.A) && isOffScreen())
                {
                    // A teleport only happens on entry. While isTeleporting is set, overlapping a
                    // portal just reports contact.
                    if (!isTeleporting)
                    {


                        handleTeleport(portalPair.A, portalPair.B, true, false);
                        isTeleporting = true;
                    }
                    return true;
                }
                else if (rect.Intersects(portalPair.B) && isOffScreen())
                {
                    if (!isTeleporting)
                    {
                        handleTeleport(portalPair.B, portalPair.A, true, false);
                        isTeleporting = true;
                    }
                    return true;

                }
            }
            return false;
        }
        private bool hittingPortalY(Vector2 posUpdate)
        {
            Rectangle rect = getCheckYRect(posUpdate);
            foreach (Level.PortalPair portalPair in level.Portals)
            {
                if (rect.Intersects(portalPair.A) && isOffScreen())
                {
                    if (!isTeleporting)
                    {
                        handleTeleport(portalPair.A, portalPair.B, false, true);
                        isTeleporting = true;
                    }
                    return true;
                }
                else if (rect.Intersects(portalPair.B) && isOffScreen())
                {
                    if (!isTeleporting)
                    {
                        handleTeleport(portalPair.B, portalPair.A, false, true);
                        isTeleporting = true;
                    }
                    return true;
                }
            }
            return false;
        }
        private void handleTeleport(Rectangle sourceRect, Rectangle destRect, bool changeX, bool changeY)
        {
            // Exactly one axis flag must be set, otherwise nothing moves.
            if ((changeX && changeY) || (!changeX && !changeY))
            {
                return;
            }
            // Moves to the centre of the destination portal. The rectangle is rebuilt around the
            // new position, keeping the current rotation.
            mpos.X = destRect.Center.X;
            mpos.Y = destRect.Center.Y;
            boundingRect = new RotatedRectangle(getInitRectangle(), mrot);
        }

        private void handleWorldWrap()
        {
            // The player wraps only once the sprite is fully past an edge, by half its width. Only
            // one axis is wrapped per call.
            if (mpos.X > Level.MAX_GAME_WIDTH + boundingRect.Width / 2)
            {
                // Reappears just outside the opposite edge, so the sprite slides in rather than
                // popping.
                mpos.X = -1 * boundingRect.Width / 2;
                return;
            }
            if (mpos.X < -1 * boundingRect.Width / 2)
            {
                mpos.X = Level.MAX_GAME_WIDTH + boundingRect.Width / 2;
                return;
            }
            if (mpos.Y > Level.MAX_GAME_HEIGHT + boundingRect.Height / 2)
            {
                mpos.Y = -1 * boundingRect.Height / 2;
                return;
            }
            if (mpos.Y < -1 * boundingRect.Height / 2)
            {
                mpos.Y = Level.MAX_GAME_HEIGHT + boundingRect.Height / 2;
            }
        }

        private bool isOffScreen()
        {
            bool offScreenFlag = false;
            // Uses the screen size from Game1, not the level size used for wrapping.
            if (mpos.X > Game1.GameWidth)
            {
                offScreenFlag = true;
            }
            else if (mpos.X < 0)
            {
                offScreenFlag = true;
            }
            if (mpos.Y > Game1.GameHeight)
            {
                offScreenFlag = true;
            }
            else if (mpos.Y < 0)
            {
                offScreenFlag = true;
            }
            return offScreenFlag;
        }
        /// <summary>
        /// A method that handles freezing the player(for AI function)
        /// </summary>
        /// <param name="timeLength">Time to vibrate</param>
        /// <param name="vibeStrength">How strong the vibration is(1.0 at max)</param>
        public virtual void FreezePlayer(int timeLength, float vibeStrength)
        {
            // The player will shake between freezeRot - 0.5 and freezeRot + 0.5 radians, starting
            // toward the right.
            isFrozen = true;
            freezeLength = timeLength;
            freezeRot = mrot;
            shakeToRight = true;
            shakeRotLimit = freezeRot + shakeRotRange;
            shakeRotLimit = normalizeRot(shakeRotLimit);
            // Rumble stays on for the whole freeze and is stopped in UnFreezePlayer.
            SetVibration(vibeStrength, vibeStrength);
        }

        /// <summary>
        /// A method that "thaws" the player out of being frozen
        /// </summary>
        public void UnFreezePlayer()
        {
            isFrozen = false;
            freezeLength = 0;
            SetVibration(0, 0);
        }

        /// <summary>
        /// A method that handles the frozen player's shake sequence back and forth so the player knows he/she
        /// is frozen
        /// </summary>
        public void shakeFrozenPlayer()
        {
            if (isFrozen)
            {
                if (shakeToRight)
                {
                    // Each step turns by the maximum angular velocity, 0.3 rad. Normalising keeps
                    // the comparison with the normalised limit meaningful.
                    mrot += mMaxAngularVelocity;
                    boundingRect.Rotation += mMaxAngularVelocity;
                    mrot = normalizeRot(mrot);

                    // On reaching the right limit, the swing reverses toward freezeRot -
                    // shakeRotRange.
                    if (mrot >= shakeRotLimit)
                    {
                        shakeToRight = false;
                        shakeRotLimit = freezeRot - shakeRotRange;
                        shakeRotLimit = normalizeRot(shakeRotLimit);
                        // Recentres freezeRot from the new limit, so the next reversal target is
                        // computed from the same centre.
                        freezeRot = shakeRotLimit + shakeRotRange;
                    }
                }
                else
                {
                    mrot -= mMaxAngularVelocity;
                    boundingRect.Rotation -= mMaxAngularVelocity;
                    mrot = normalizeRot(mrot);

                    if (mrot <= shakeRotLimit)
                    {
                        shakeToRight = true;
                        shakeRotLimit = freezeRot + shakeRotRange;
                        shakeRotLimit = normalizeRot(shakeRotLimit);

                        freezeRot = shakeRotLimit - shakeRotRange;
                    }

                }
            }
        }

        /// <summary>
        /// Handles losing points, tens of points are turned into large sprites, fives of points are turned
        /// into medium sprites, and anything left (0-4) are made into small sprites.
        /// </summary>
        /// <param name="lossValue">The amount of points to lose</param>
        public void LosePoints(int lossValue)
        {
            int numLarge = 0;
            int numMedium = 0;
            int numSmall = 0;

            // The loss is capped at the points held, so the score never goes negative.
            if (lossValue > PointsAvailable)
            {
                lossValue = PointsAvailable;
            }
            int pointsLost = lossValue;

            if (lossValue > 0)
            {
                // Random.Next(n) returns 0 to n-1 and returns 0 when n is 0. For a loss of 47,
                // this gives 0 or 1 large sprites of 20 points each.
                numLarge = level.getRandom().Next(lossValue / LargeSprite.POINT_VALUE);
                lossValue -= numLarge * LargeSprite.POINT_VALUE;
            }

            if (lossValue > 0)
            {
                // Continuing the example, a remainder of 27 gives 0 to 4 medium sprites of 5
                // points each.
                numMedium = level.getRandom().Next(lossValue / MediumSprite.POINT_VALUE);
                lossValue -= numMedium * MediumSprite.POINT_VALUE;
            }

            if (lossValue > 0)
            {
                // Whatever is left becomes one small sprite per point.
                numSmall = lossValue;
                lossValue = 0;
            }

            // The full capped loss is deducted once, however the points were split into sprites.
            PointsAvailable -= pointsLost;
            generateLostSprites(numLarge, numMedium, numSmall);
        }

        /// <summary>
        /// A simple method to create lost sprites
        /// </summary>
        /// <param name="numLarge">Number of large sprites</param>
        /// <param name="numMedium">Number of medium sprites</param>
        /// <param name="numSmall">Number of small sprites</param>
        private void generateLostSprites(int numLarge, int numMedium, int numSmall)
        {
            for (int i = 0; i < numLarge; i++)
            {
                // Lost sprites start at the player and travel to a random point around the player.
                LargeSprite lostLarge = new LargeSprite(level, mpos.X, mpos.Y);
                lostLarge.TargetPosition = getRandomBlastPoint();
                level.addLargeSprite(lostLarge);
            }
            for (int i = 0; i < numMedium; i++)
            {
                MediumSprite lostMedium = new MediumSprite(level, mpos.X, mpos.Y);
                lostMedium.TargetPosition = getRandomBlastPoint();
                level.addMediumSprite(lostMedium);
            }
            for (int i = 0; i < numSmall; i++)
            {
                SmallSprite lostSmall = new SmallSprite(level, mpos.X, mpos.Y);
                lostSmall.TargetPosition = getRandomBlastPoint();
                level.addSmallSprite(lostSmall);
            }
        }

        /// <summary>
        /// Simple method to get a random point in a donut shape around the player. 
        /// </summary>
        /// <returns>The destination as a vector</returns>
        private Vector2 getRandomBlastPoint()
        {
            Vector2 destination = new Vector2(Level.MAX_GAME_WIDTH, Level.MAX_GAME_HEIGHT);
            // Draws again until the point lies strictly inside the level bounds.
            while (destination.X >= Level.MAX_GAME_WIDTH || destination.X <= 0 || destination.Y >= Level.MAX_GAME_HEIGHT || destination.Y <= 0)
            {
                // The distance is 50 to 99 pixels and the angle is a whole number of degrees, so
                // points fall in a ring around the player.
                int magnitude = level.getRandom().Next(innerBlastRadius, outerBlastRadius);
                double directionAngle = level.getRandom().Next(0, 360) * (Math.PI / 180);
      
                Vector2 offset = new Vector2(
                    magnitude * (float)Math.Sin(directionAngle),
                    magnitude * (float)Math.Cos(directionAngle));

                destination = mpos + offset;
            }
            return destination;
        }


        /// <summary>
        /// A method that checks for collisions with other players
        /// </summary>
        /// <returns>The player it collided with, returns null if no collisions</returns>
        private Player checkCollisions()
        {
            foreach (Player player in level.PlayerList)
            {
                // Players are told apart by controller index, so a player never collides with
                // itself.
                if ((player.Index != index) && (boundingRect.Intersects(player.BoundingRect)))
                {
                    return player;
                }
            }
            return null;
        }

        /// <summary>
        /// Draws the sprite
        /// </summary>
        /// <param name="gameTime">Gametime</param>
        /// <param name="spriteBatch">Current spritebatch</param>
        /// <param name="graphics">The graphicsdevice</param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, GraphicsDeviceManager graphics)
        {
            animationPlayer.Draw(gameTime, spriteBatch, mpos, mrot, SpriteEffects.None, 0.0f);
        }

        /// <summary>
        /// Sets the vibration for the controllers
        /// </summary>
        /// <param name="leftMotorSpeed">left motor strength(1.0 is max)</param>
        /// <param name="rightMotorSpeed">right motor strength(1.0 is max)</param>
        public void SetVibration(float leftMotorSpeed, float rightMotorSpeed)
        {
            // Vibration is set on this player's controller index.
            GamePad.SetVibration(index, leftMotorSpeed, rightMotorSpeed);
        }

        public RotatedRectangle BoundingRect
        {
            get { return boundingRect; }
        }




    }
}
