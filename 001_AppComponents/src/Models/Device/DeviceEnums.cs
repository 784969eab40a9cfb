/*
 * Value types for stage, lamp and optics state, plus empty classes and interfaces that declare no
 * members; enum members take values from zero in declaration order.
 */
namespace AppComponents.Models.Device
{
    /// <summary>
    /// Unavailable is zero, so an unset or default StagePositionType reads as Unavailable.
    /// </summary>
    public enum StagePositionType
    {
        Unavailable,
        Unconfigured,
        Part,
        Wafer
    }

    public enum StageMovement
    {
        Arbitrary,
        FieldOfView,
        StepSize
    }

    /// <summary>
    /// Directions run clockwise from Up, giving Up=0, Right=2, Down=4, Left=6; diagonals take the
    /// odd values.
    /// </summary>
    public enum XYMovementDirection
    {
        Up,
        UpRight,
        Right,
        DownRight,
        Down,
        DownLeft,
        Left,
        UpLeft
    }

    public enum ZMovementDirection
    {
        Up,
        Down,
        FastUp,
        FastDown
    }

    public enum MovementSpeed
    {
        Slow,
        Fast
    }

    /// <summary>
    /// Manual is zero, so a default RotationMode is Manual.
    /// </summary>
    public enum RotationMode
    {
        Manual,
        AutomaticOff,
        AutomaticTurnLeft,
        AutomaticTurnRight
    }

    public enum RotoLampSegmentType
    {
        SegmentOff,
        Segment90,
        Segment180,
        Segment2x90,
        Segment360
    }

    public enum DICDeviceState
    {
        Disconnected,
        Locked,
        Busy,
        Ready
    }

    public enum ContrastEnhancementState
    {
        Off,
        On
    }

    public enum DepthOfFocus
    {
        Low,
        Medium,
        High
    }

    public enum ObliquePosition
    {
        Left,
        Right
    }

    public sealed class ReflectedLamp
    {
    }

    public sealed class TransmittedLamp
    {
    }

    public interface IReflectedFilterWheel
    {
    }

    public interface IReflectedApertureStop
    {
    }

    public interface ITransmittedApertureStop
    {
    }
}
