/*
 * Read-only struct shaped as the relative z-stack definitions, adding Towards, Range, Away and an
 * AutofocusActive flag to the shared stepping, layer, mode and EFI members. Having only get-only
 * auto-properties and no constructor, each instance keeps default values.
 */
using System;
using Galsafen.Acquisition;

namespace AppComponents.Models.Acquisition
{
    internal readonly struct ZStackParameterDefinitionsRelative : IZStackParameterDefinitionsRelative
    {
        public EFIParameterType Efi { get; }
        public IMicroMeterRangeParameterType Towards { get; }
        public IMicroMeterRangeParameterType Range { get; }
        public IMicroMeterRangeParameterType Away { get; }
        public IMicroMeterRangeParameterType Stepping { get; }
        public IOptionalMicroMeterRangeParameterType RecommendedStepSize { get; }
        public ILayersParameterType Layers { get; }
        public ZStackStepSizeMode StepSizeMode { get; }
        public ZStackLockingMode LockingMode { get; }
        public EnabledParameterType HeightMapEnabledEFI { get; }
        public EnabledParameterType AutofocusActive { get; }
    }
}
