/*
 * Read-only struct shaped as the absolute z-stack definitions, whose Start and End back Top and
 * Bottom in ZStackParameterController. With get-only auto-properties and no constructor, every
 * instance holds default values: null references and the zero value of each enum.
 */
using Galsafen.Acquisition;

namespace AppComponents.Models.Acquisition
{
    internal readonly struct ZStackParameterDefinitionsAbsolute : IZStackParameterDefinitionsAbsolute
    {
        public EFIParameterType Efi { get; }
        public IMicroMeterRangeParameterType Start { get; }
        public IMicroMeterRangeParameterType End { get; }
        public IMicroMeterRangeParameterType Stepping { get; }
        public IOptionalMicroMeterRangeParameterType RecommendedStepSize { get; }
        public ILayersParameterType Layers { get; }
        public ZStackStepSizeMode StepSizeMode { get; }
        public ZStackLockingMode LockingMode { get; }
        public EnabledParameterType HeightMapEnabledEFI { get; }
    }
}
