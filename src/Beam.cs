/*
 * Models a beam as a narrow wedge of directions fanning out from Position, and tests rectangles
 * against that wedge and against a reach limit. Each Rotation assignment adds angleOffset and
 * recomputes the wedge's bounding angles, minAngle and maxAngle. The private angle test compares a
 * point's Atan2 direction against those bounds. The angle test and the distance test are separate
 * public calls, and neither checks the other's condition.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Deception
{
    public class Beam
    {
        float rotation;

        /// <summary>
        /// These are the bounds of the wedge in radians, wrapped into one turn. When the wedge
        /// crosses angle zero, minAngle ends up greater than maxAngle.
        /// </summary>
        float maxAngle;
        float minAngle;

        public const float BeamWidth = .3f;
        const float HalfBeamWidth = BeamWidth / 2;
        
        /// <summary>
        /// This is the nominal reach in the same units as Position. RectangleWithinDistance accepts
        /// corners out to twice this value, 446.
        /// </summary>
        public const float BeamRange = 223f;

        Vector2 position;
        /// <summary>
        /// This is added to every Rotation assignment, so the beam points at a fixed angle away
        /// from the rotation it is given.
        /// </summary>
        float angleOffset;

        int oreCount;

        public int OreSupply
        {
            get { return oreCount; }
            set { oreCount = value; }
        }


        public Beam()
        {
            angleOffset = 0f;
        }

        public Beam(float offset)
        {
            angleOffset = offset;
        }

        private bool WithinBeamAngle(Vector2 v)
        {
            Vector2 diff = v - position;
            float oreRotation = (float)Math.Atan2(diff.Y, diff.X);

            if (oreRotation < 0)
            {
                oreRotation += MathHelper.TwoPi;
            }

            // A wrapped wedge contains angles near both ends of the circle, so passing either
            // bound is enough. For example, Rotation = π/2 gives minAngle ≈ 6.13 and maxAngle
            // 0.15.
            if (minAngle > maxAngle)
            {
                if (oreRotation >= minAngle || oreRotation <= maxAngle)
                {
                    return true;
                }
            }
            else
            {
                if (oreRotation >= minAngle && oreRotation <= maxAngle)
                {
                    return true;
                }
            }

            return false;
        }

        public bool RectangleWithinAngle(Rectangle r)
        {
            Vector2 topLeft = new Vector2(r.Left, r.Top);
            Vector2 topRight = new Vector2(r.Right, r.Top);
            Vector2 bottomLeft = new Vector2(r.Left, r.Bottom);
            Vector2 bottomRight = new Vector2(r.Right, r.Bottom);


            // A rectangle counts as inside once any one of its four corners lies within the wedge.
            // Distance plays no part here.
            if (WithinBeamAngle(topLeft) || WithinBeamAngle(topRight) ||
                WithinBeamAngle(bottomLeft) || WithinBeamAngle(bottomRight))
            {
                return true;
            }

            return false;
        }

        public bool RectangleWithinDistance(Rectangle r)
        {
            Vector2 topLeft = new Vector2(r.Left, r.Top);
            Vector2 topRight = new Vector2(r.Right, r.Top);
            Vector2 bottomLeft = new Vector2(r.Left, r.Bottom);
            Vector2 bottomRight = new Vector2(r.Right, r.Bottom);

            Vector2 diff = position - topLeft;

            if (diff.Length() <= BeamRange * 2)
            {
                return true;
            }

            diff = position - topRight;

            if (diff.Length() <= BeamRange * 2)
            {
                return true;
            }

            diff = position - bottomLeft;

            if (diff.Length() <= BeamRange * 2)
            {
                return true;
            }

            diff = position - bottomRight;

            if (diff.Length() <= BeamRange * 2)
            {
                return true;
            }

            return false;
        }

        public float Rotation
        {
            get
            {
                return rotation;
            }
            set
            {
                rotation = value + angleOffset;

                if (rotation > MathHelper.TwoPi)
                {
                    rotation -= MathHelper.TwoPi;
                }

                if (rotation < 0)
                {
                    rotation += MathHelper.TwoPi;
                }

                // The wedge is centred a quarter turn before rotation, so rotation 0 aims at Atan2
                // angle 3π/2, which points toward negative Y. Example: rotation π/2 gives maxAngle
                // 0.15 and minAngle −0.15, which wraps to about 6.13.
                maxAngle = rotation + (HalfBeamWidth) - (MathHelper.PiOver2);

                if (maxAngle > MathHelper.TwoPi)
                {
                    maxAngle -= MathHelper.TwoPi;
                }

                if (maxAngle < 0)
                {
                    maxAngle += MathHelper.TwoPi;
                }

                minAngle = rotation - (HalfBeamWidth) - (MathHelper.PiOver2);

                if (minAngle < 0)
                {
                    minAngle += MathHelper.TwoPi;
                }
            }
        }

        public Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }
    }
}
