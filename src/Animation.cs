using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Deception
{
    /// <summary>
    /// Describes a horizontal strip texture cut into equal-width frames.
    /// </summary>
    public class Animation
    {
        // The image representing the collection of images used for animation
        Texture2D texture;

        // The duration of time to show each frame
        float frameTime;

        // The number of frames that the animation contains
        int numFrames;

        // Property indicating if the animation should loop or not
        bool isLooping;

        public Texture2D Texture
        {
            get { return texture; }
        }

        public float FrameTime
        {
            get { return frameTime; }
        }

        public int NumFrames
        {
            get { return numFrames; }
        }

        public bool IsLooping
        {
            get { return isLooping; }
        }

        public int FrameCount
        {
            // FrameCount equals numFrames only when the texture width divides evenly; leftover
            // columns can make it one higher.
            get { return Texture.Width / FrameWidth; }
        }

        public int FrameWidth
        {
            // numFrames must be positive, or this divides by zero.
            get { return Texture.Width / numFrames; }
        }

        public int FrameHeight
        {
            get { return Texture.Height; }
        }

        public Animation(Texture2D texture, int numFrames, float frameTime, bool isLooping)
        {
            this.texture = texture;
            this.numFrames = numFrames;
            this.frameTime = frameTime;
            this.isLooping = isLooping;
        }

    }
}
