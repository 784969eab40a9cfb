using System;

namespace AppComponents.Models.Device
{
    /// <summary>
    /// Handle the current state of the Xy stage of the device.
    /// </summary>
    public readonly struct XYStagePositionState : IEquatable<XYStagePositionState>
    {
        /// <summary>
        /// Defines the stage position type.
        /// </summary>
        public StagePositionType PositionType
        {
            get;
        }

        /// <summary>
        /// Defines whether the Xy stage is locked.
        /// </summary>
        public bool IsLocked
        {
            get;
        }

        /// <summary>
        /// Defines whether the Xy stage is moving.
        /// </summary>
        public bool IsMoving
        {
            get;
        }

        /// <summary>
        /// Defines the X min.
        /// </summary>
        public double XMinimum
        {
            get;
        }

        /// <summary>
        /// Defines the X max.
        /// </summary>
        public double XMaximum
        {
            get;
        }

        /// <summary>
        /// Defines the Y min.
        /// </summary>
        public double YMinimum
        {
            get;
        }

        /// <summary>
        /// Defines the Y max.
        /// </summary>
        public double YMaximum
        {
            get;
        }

        /// <summary>
        /// Defines the X position.
        /// </summary>
        public double XPosition
        {
            get;
        }

        /// <summary>
        /// Defines the y position.
        /// </summary>
        public double YPosition
        {
            get;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XYStagePositionState" /> struct.
        /// </summary>
        /// <param name="positionType">The stage type i.e. Manual or Motor., </param>
        /// <param name="isLocked">Defines the locked state of XY stage.</param>
        /// <param name="isMoving">Defines if the XY stage is moving or not.</param>
        /// <param name="xMin">Defines X min.</param>
        /// <param name="yMin">Defines Y min.</param>
        /// <param name="xMax">Defines X max.</param>
        /// <param name="yMax">Defines Y max.</param>
        /// <param name="xPos">Defines X position of the Xy stage.</param>
        /// <param name="yPos">Defines Y position of the Xy stage.</param>
        public XYStagePositionState(StagePositionType positionType, bool isLocked = false, bool isMoving = false, double xMin = 0, double yMin = 0, double xMax = 0, double yMax = 0, double xPos = 0, double yPos = 0)
        {
            IsLocked = isLocked;
            IsMoving = isMoving;
            PositionType = positionType;
            XMinimum = xMin;
            YMinimum = yMin;
            XMaximum = xMax;
            YMaximum = yMax;
            XPosition = xPos;
            YPosition = yPos;
        }

        /// <summary>
        /// Defines whether the instance of the state equals or not is checked here.
        /// </summary>
        public bool Equals(XYStagePositionState other)
        {
            return IsLocked == other.IsLocked && IsMoving == other.IsMoving && XPosition == other.XPosition && YPosition == other.YPosition && PositionType == other.PositionType && XMinimum == other.XMinimum && XMaximum == other.XMaximum && YMinimum == other.YMinimum && YMaximum == other.YMaximum;
        }
    }

    /// <summary>
    /// Handle the current states of the Zoom head of the device.
    /// </summary>
    public readonly struct ZoomHeadTiltState
    {
        /// <summary>
        /// Defines the angle of Tilt for the current eucentric zoom head.
        /// </summary>
        public double Angle { get; }

        /// <summary>
        /// Defines whether the eucentricity is given or not.
        /// </summary>
        public bool IsAvailable { get; }

        /// <summary>
        /// Defines the eucentric tilt switch.
        /// </summary>
        public bool IsLocked { get; }

        /// <summary>
        /// Defines whether the current position is not eucentric.
        /// </summary>
        public bool IsNotAtEucentricPosition { get; }

        /// <summary>
        /// Defines the constructor for the state.
        /// </summary>
        /// <param name="angle">Defines the angle of Tilt for the current eucentric zoom head.</param>
        /// <param name="isAvailable">Defines whether the eucentricity is given or not.</param>
        /// <param name="isLocked">Defines the eucentric tilt switch.</param>
        /// <param name="isNotAtEucentricPosition">Defines whether the current position is not eucentric.</param>
        public ZoomHeadTiltState(double angle, bool isAvailable, bool isLocked, bool isNotAtEucentricPosition)
        {
            Angle = angle;
            IsAvailable = isAvailable;
            IsLocked = isLocked;
            IsNotAtEucentricPosition = isNotAtEucentricPosition;
        }
    }

    /// <summary>
    /// Handle the current state of the Z stage of the device.
    /// </summary>
    public readonly struct ZStagePositionState : IEquatable<ZStagePositionState>
    {
        /// <summary>
        /// Defines the stage position type.
        /// </summary>
        public StagePositionType PositionType
        {
            get;
        }

        /// <summary>
        /// Defines whether the z stage is locked or not.
        /// </summary>
        public bool IsLocked
        {
            get;
        }

        /// <summary>
        /// Defines whether the z stage is moving or not.
        /// </summary>
        public bool IsMoving
        {
            get;
        }

        /// <summary>
        /// Defines the z min.
        /// </summary>
        public double ZMinimum
        {
            get;
        }

        /// <summary>
        /// Defines the z max.
        /// </summary>
        public double ZMaximum
        {
            get;
        }

        /// <summary>
        /// Defines the z position.
        /// </summary>
        public double ZPosition
        {
            get;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZStagePositionState" /> struct.
        /// </summary>
        /// <param name="positionType">The stage position type</param>
        /// <param name="isLocked">Define the locked state of the Z stage.</param>
        /// <param name="isMoving">Define whether the Z stage in moving or not.</param>
        /// <param name="zMin">Defines Z min.</param>
        /// <param name="zMax">Defines Z max.</param>
        /// <param name="zPos">Defines Z position.</param>
        public ZStagePositionState(StagePositionType positionType, bool isLocked = false, bool isMoving = false, double zMin = 0, double zMax = 0, double zPos = 0)
        {
            PositionType = positionType;
            IsLocked = isLocked;
            IsMoving = isMoving;
            ZMinimum = zMin;
            ZMaximum = zMax;
            ZPosition = zPos;
        }

        /// <summary>
        /// Defines whether the state in instantiated is checked here.
        /// </summary>
        public bool Equals(ZStagePositionState other)
        {
            return ZPosition == other.ZPosition && IsLocked == other.IsLocked && IsMoving == other.IsMoving && PositionType == other.PositionType && ZMinimum == other.ZMinimum && ZMaximum == other.ZMaximum;
        }
    }

    /// <summary>
    /// Represents the current state of the z-movement instance.
    /// </summary>
    public readonly struct ZMovementState
    {
        /// <summary>
        /// Defines the minimum z-position of the z-movement instance.
        /// </summary>
        public double Minimum
        {
            get;
        }

        /// <summary>
        /// Defines the maximum z-position of the z-movement instance.
        /// </summary>
        public double Maximum
        {
            get;
        }

        /// <summary>
        /// Defines the current z-position of the z-movement instance.
        /// </summary>
        public double ZPosition
        {
            get;
        }

        /// <summary>
        /// Defines whether the z controller is inverted or not.
        /// </summary>
        public bool IsInverted
        {
            get;
        }

        /// <summary>
        /// Defines whether the z movement is fixed or not.
        /// </summary>
        public bool IsFixed
        {
            get;
        }

        /// <summary>
        /// Defines whether the stage has the capability to move z up.
        /// </summary>
        public bool CanUp
        {
            get;
        }

        /// <summary>
        /// Defines whether the stage has the capability to move z down.
        /// </summary>
        public bool CanDown
        {
            get;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZMovementState" /> struct.
        /// </summary>
        /// <param name="minimum">Defined the min position of z.</param>
        /// <param name="maximum">Defines the max position of z.</param>
        /// <param name="zPosition">Defines the z position.</param>
        /// <param name="isInverted">Define the value true/false if the z is inverted.</param>
        /// <param name="isFixed">Define the value true/false if the z movement is fixed or not.</param>
        /// <param name="canUp">Defines whether stage can move z up.</param>
        /// <param name="canDown">Defines whether stage can move z down.</param>
        public ZMovementState(double minimum, double maximum, double zPosition, bool isInverted, bool isFixed, bool isAvailable, bool canUp, bool canDown)
        {
            Minimum = minimum;
            Maximum = maximum;
            ZPosition = zPosition;
            IsInverted = isInverted;
            IsFixed = isFixed;
            IsAvailable = isAvailable;
            CanUp = canUp;
            CanDown = canDown;
        }

        /// <summary>
        /// Defines if the Z movement is available or not.
        /// </summary>
        public bool IsAvailable
        {
            get;
        }
    }
}
