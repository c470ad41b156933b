using System;
using Microsoft.Xna.Framework;

namespace Deception
{
    /// <summary>
    /// A rectangle turned about its centre, used as the player's bounding box so that pickups and
    /// decoys are hit by the shape the player is drawn with.
    /// </summary>
    public class RotatedRectangle
    {
        /// <summary>
        /// The rectangle before it is turned; X and Y are its top-left corner.
        /// </summary>
        private Rectangle collisionRectangle;

        /// <summary>
        /// The turn about the centre, in radians.
        /// </summary>
        private float rotation;

        #region Accessors
        public int X
        {
            get { return collisionRectangle.X; }
            set { collisionRectangle.X = value; }
        }

        public int Y
        {
            get { return collisionRectangle.Y; }
            set { collisionRectangle.Y = value; }
        }

        public int Width
        {
            get { return collisionRectangle.Width; }
        }

        public int Height
        {
            get { return collisionRectangle.Height; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
        #endregion

        /// <summary>
        /// Constructor that takes the unturned rectangle and its turn
        /// </summary>
        /// <param name="rect">The rectangle before it is turned</param>
        /// <param name="initialRotation">The turn about the centre, in radians</param>
        public RotatedRectangle(Rectangle rect, float initialRotation)
        {
            collisionRectangle = rect;
            rotation = initialRotation;
        }

        /// <summary>
        /// Checks whether an axis-aligned rectangle touches this one
        /// </summary>
        /// <param name="rect">The unturned rectangle to test</param>
        /// <returns>True if the two overlap</returns>
        public bool Intersects(Rectangle rect)
        {
            return Intersects(new RotatedRectangle(rect, 0.0f));
        }

        /// <summary>
        /// Checks whether another turned rectangle touches this one. Two rectangles overlap when
        /// no edge normal of either one parts their shadows.
        /// </summary>
        /// <param name="other">The turned rectangle to test</param>
        /// <returns>True if the two overlap</returns>
        public bool Intersects(RotatedRectangle other)
        {
            Vector2[] corners = getCorners();
            Vector2[] otherCorners = other.getCorners();
            // A rectangle's edges are each other's normals, so two edges of each shape give all
            // four axes.
            Vector2[] axes =
            {
                corners[1] - corners[0],
                corners[3] - corners[0],
                otherCorners[1] - otherCorners[0],
                otherCorners[3] - otherCorners[0]
            };

            foreach (Vector2 axis in axes)
            {
                if (isSeparatingAxis(axis, corners, otherCorners))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gets the corners after the turn, clockwise from the top-left
        /// </summary>
        /// <returns>The four corners</returns>
        private Vector2[] getCorners()
        {
            Vector2 center = new Vector2(collisionRectangle.X + collisionRectangle.Width / 2f,
                collisionRectangle.Y + collisionRectangle.Height / 2f);
            Vector2 halfSize = new Vector2(collisionRectangle.Width / 2f, collisionRectangle.Height / 2f);
            Matrix turn = Matrix.CreateRotationZ(rotation);

            return new Vector2[]
            {
                center + Vector2.Transform(new Vector2(-halfSize.X, -halfSize.Y), turn),
                center + Vector2.Transform(new Vector2(halfSize.X, -halfSize.Y), turn),
                center + Vector2.Transform(new Vector2(halfSize.X, halfSize.Y), turn),
                center + Vector2.Transform(new Vector2(-halfSize.X, halfSize.Y), turn)
            };
        }

        /// <summary>
        /// Checks whether the shadows of two corner sets on an axis are apart. Shadows that only
        /// meet at an edge are apart, as with Rectangle.Intersects.
        /// </summary>
        private static bool isSeparatingAxis(Vector2 axis, Vector2[] corners, Vector2[] otherCorners)
        {
            float min = float.MaxValue, max = float.MinValue;
            float otherMin = float.MaxValue, otherMax = float.MinValue;

            for (int i = 0; i < corners.Length; i++)
            {
                float projection = Vector2.Dot(corners[i], axis);
                min = Math.Min(min, projection);
                max = Math.Max(max, projection);

                float otherProjection = Vector2.Dot(otherCorners[i], axis);
                otherMin = Math.Min(otherMin, otherProjection);
                otherMax = Math.Max(otherMax, otherProjection);
            }
            return max <= otherMin || otherMax <= min;
        }
    }
}
