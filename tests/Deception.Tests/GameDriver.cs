using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using VirtualGamePad;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Deception.Tests
{
    /// <summary>
    /// The real game with all four virtual pads plugged in, stepped frame by frame with game times
    /// the test picks.
    /// </summary>
    internal sealed class GameDriver : Game1
    {
        private TimeSpan total = TimeSpan.Zero;

        public GameDriver()
        {
            for (int pad = 1; pad <= 4; pad++)
            {
                VirtualPads.Plug(pad);
            }
            // The first frame initialises the game, loads its content and leaves Startup.
            RunOneFrame();
        }

        public string State
        {
            get { return Private<object>(this, typeof(Game1), "state").ToString(); }
        }

        public LevelManager Levels
        {
            get { return Private<LevelManager>(this, typeof(Game1), "levelManager"); }
        }

        public Level Level
        {
            get { return Levels.GetLevel; }
        }

        /// <summary>
        /// One frame as MonoGame's run loop plays it: SDL's events, then Update and Draw.
        /// </summary>
        public void Step(double seconds = 1 / 60.0)
        {
            object platform = Private<object>(this, typeof(Game), "Platform");
            platform.GetType().GetMethod("SdlRunLoop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(platform, null);
            TimeSpan elapsed = TimeSpan.FromSeconds(seconds);
            total += elapsed;
            GameTime gameTime = new GameTime(total, elapsed);
            Update(gameTime);
            Draw(gameTime);
        }

        public void Steps(int count, double seconds = 1 / 60.0)
        {
            for (int i = 0; i < count; i++)
            {
                Step(seconds);
            }
        }

        /// <summary>
        /// Presses a button for a frame and releases it for a frame.
        /// </summary>
        public void Tap(int pad, string button)
        {
            VirtualPads.SetButton(pad, button, true);
            Step();
            VirtualPads.SetButton(pad, button, false);
            Step();
        }

        /// <summary>
        /// From the title: ONE PLAYER, then the given pad takes player one, then the countdown.
        /// </summary>
        public void StartOnePlayer(int pad)
        {
            Tap(pad, "A");
            Tap(pad, "A");
            Tap(pad, "A");
            Steps(70);
        }

        /// <summary>
        /// Gives the players these points, holds them still, and runs the clock out.
        /// </summary>
        public void FinishRound(int playerOnePoints, int playerTwoPoints)
        {
            Level.PlayerList[0].PointsAvailable = playerOnePoints;
            Level.PlayerList[1].PointsAvailable = playerTwoPoints;
            Level.PlayerList[0].IsFrozen = true;
            Level.PlayerList[1].IsFrozen = true;
            Step(61);
            Step();
        }

        /// <summary>
        /// Dismisses the round result with A and lets the next level, or the end screen, come up.
        /// </summary>
        public void NextRound(int pad)
        {
            Tap(pad, "A");
            Steps(2);
        }

        public static T Private<T>(object owner, Type type, string name)
        {
            return (T)type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        protected override void Dispose(bool disposing)
        {
            for (int pad = 1; pad <= 4; pad++)
            {
                VirtualPads.Unplug(pad);
            }
            base.Dispose(disposing);
        }
    }
}
