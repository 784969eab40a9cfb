/*
 * Read-only struct shaped as the z-drive state definitions, whose CurPosition and IsLocked
 * ZStackParameterController reads. Its get-only auto-properties are never assigned, so each
 * instance holds only default values.
 */
using Galsafen.Acquisition;

namespace AppComponents.Models.Acquisition
{
    internal readonly struct ZStackParameterDefinitionsZDriveState : IZStackParameterDefinitionsZDriveState
    {
        public EnabledParameterType IsConnected { get; }
        public EnabledParameterType IsLocked { get; }
        public IMicroMeterRangeParameterType CurPosition { get; }
        public IOptionalMicroMeterRangeParameterType LimitLower { get; }
        public IOptionalMicroMeterRangeParameterType LimitUpper { get; }
        public IOptionalMicroMeterRangeParameterType NyquistStepSize { get; }
        public IMicroMeterRangeParameterType StepSizeQuantum { get; }
        public EnabledParameterType IsEscaped { get; }
    }
}
