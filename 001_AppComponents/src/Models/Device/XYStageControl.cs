/*
 * Groups the XY stage source with the movement, movement-type and step-size models in one object;
 * the constructor stores the arguments as given, with no null checks.
 */
using System;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public sealed class XYStageControl : AppComponents.Models.Device.IXYStageControl
    {
        #region Constructors

        public XYStageControl(IObservable<IXYStage> xyStage, XYMovementStage xyMovementStage, StageMovementType stageMovementType, StageStepSize stageStepSize)
        {
            XyStage = xyStage;
            XyMovementStage = xyMovementStage;
            StageMovementType = stageMovementType;
            StageStepSize = stageStepSize;
        }

        #endregion //Constructors

        #region Properties

        /// <summary>
        /// Typed as interfaces, so users see only the interface members of the concrete models
        /// passed in.
        /// </summary>
        public IObservable<IXYStage> XyStage { get; }

        public IXYMovement XyMovementStage { get; }

        public IStageMovementType StageMovementType { get;  }

        public IStageStepSize StageStepSize { get; }

        #endregion //Properties
    }
}
