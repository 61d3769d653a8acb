/*
 * A read-only bundle of a direction offset, a velocity and an acceleration. The constructor fixes
 * the values and getter-only properties expose them; it has no behaviour of its own.
 */
using Microsoft.Xna.Framework;


namespace RubbleTrouble.Graphics.Strings
{
    public class MovementVector
    {
        private Vector2 iDirectionOffset;
        private float iVelocity;
        private float iAcceleration;

        public Vector2 DirectionOffset { get { return iDirectionOffset; } }

        public float Velocity { get { return iVelocity; } }

        public float Acceleration { get { return iAcceleration; } }

        public MovementVector(Vector2 aDirectionOffset, float aVelocity, float aAcceleration)
        {
            iDirectionOffset = aDirectionOffset;
            iVelocity = aVelocity;
            iAcceleration = aAcceleration;
        }

    }
}
