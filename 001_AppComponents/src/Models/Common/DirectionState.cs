/*
 * Immutable set of flags that tells a view which of five moves are currently allowed: center,
 * down, left, right and up. The constructor takes them in that order.
 */
namespace AppComponents.Models.Common
{
    public readonly struct DirectionState
    {
        public DirectionState(bool allowCenter, bool allowDown, bool allowLeft, bool allowRight, bool allowUp)
        {
            AllowCenter = allowCenter;
            AllowDown = allowDown;
            AllowLeft = allowLeft;
            AllowRight = allowRight;
            AllowUp = allowUp;
        }

        public bool AllowCenter { get; }

        public bool AllowDown { get; }

        public bool AllowLeft { get; }

        public bool AllowRight { get; }

        public bool AllowUp { get; }
    }
}
