/*
 * Exposes the camera's parameters as typed observable parameters, together with a few command
 * logics. The second type argument of each property names the definition kind that constrains its
 * values: a range, stepped range, aperiodic range or discrete list, the last optionally pairing
 * each value with an info object. Properties typed only by value have no definition stream in
 * their interface. The indexer gives untyped access by CameraParameterId.
 */
using System;
using AppComponents.Commands;
using ValueTuple1 = System.ValueTuple<int, int>;
using Xv;
using Galsafen.Acquisition;
using System.Windows;

namespace AppComponents.CameraParameters
{
    // ReSharper disable once InconsistentNaming
    public interface ICameraParameterCollection
    {
        /// <summary>
        /// Untyped lookup; a caller that needs Values or SetAsync must cast the result to the typed
        /// interface that matches the parameter.
        /// </summary>
        ICameraParameter this[CameraParameterId id] { get; }

        ICameraParameter<bool> ExposureTimeIsLocked { get; }
        /// <summary>
        /// AperiodicRange values are not evenly stepped, so callers snap to allowed values with
        /// GetNearest and move with GetNext or GetPrevious, whose results are nullable.
        /// </summary>
        ICameraParameter<long, AperiodicRange<long>> ExposureTime { get; }
        ICameraParameter<bool> ExposureTimeIsAutomatic { get; }
        ICameraParameter<long, AperiodicRange<long>> ExposureTimeMaxAutomatic  { get; }
        /// <summary>
        /// Discrete&lt;int, string&gt; pairs each allowed int with a string, available through
        /// Infos.
        /// </summary>
        ICameraParameter<int, Discrete<int, string>> ExposureTimeCompensation  { get; }
        ICameraParameter<double, SteppedRange<double>> Gain  { get; }
        /// <summary>
        /// Each allowed mode value carries a CameraModeInfo instead of a plain string.
        /// </summary>
        ICameraParameter<int, Discrete<int, CameraModeInfo>> SnapMode  { get; }
        ICameraParameter<int, Discrete<int, CameraModeInfo>> LiveMode  { get; }
        ICameraParameter<double, Discrete<double, string>> PixelClock  { get; }
        /// <summary>
        /// An Int32Rect value with no definition type, so any bounds on the region are not exposed
        /// through this interface.
        /// </summary>
        ICameraParameter<System.Windows.Int32Rect> SubArray  { get; }
        ICameraParameter<bool> SubArrayIsEnabled  { get; }
        ICameraParameter<bool> SubArrayApplyToLiveIsEnabled  { get; }
        ICameraParameter<int> HdrNumberFrames  { get; }
        ICameraParameter<long> HdrAcquisitionTimeNs  { get; }
        ICameraParameter<double> HdrExposureRangeIncrease  { get; }
        ICameraParameter<ImageStylePreset, Discrete<ImageStylePreset>> ImageStylePreset  { get; }

        ICameraParameter<double, SteppedRange<double>> Gamma  { get; }
        ICameraParameter<double, SteppedRange<double>> Brightness  { get; }
        ICameraParameter<double, SteppedRange<double>> Contrast  { get; }
        ICameraParameter<double, SteppedRange<double>> Saturation  { get; }
        ICameraParameter<double, SteppedRange<double>> Sharpness  { get; }
        ICameraParameter<ColorModeValue> ColorMode  { get; }

        /// <summary>
        /// A command logic rather than a parameter: it has validity, states and a handler for
        /// IXvCommand.
        /// </summary>
        ICommandLogic<Xv.Commands.IXvCommand> CenterAutoExposureRegionLogic  { get; }
        ICameraParameter<bool> AutoExposureSlowDownIsEnabled  { get; }
        ICameraParameter<int, Range<int>> AutoExposureTargetValue  { get; }
        ICameraParameter<int, Discrete<int, string>> AutoExposureRegionSize  { get; }

        ICameraParameter<bool> PhotoBleachingPreventionIsEnabled  { get; }
        ICameraParameter<bool> PrimeEnhanceIsEnabled  { get; }
        ICameraParameter<bool> PrimeDespeckleIsEnabled  { get; }
        ICameraParameter<bool> DeblurIsEnabled  { get; }
        ICameraParameter<int, Discrete<int, string>> HotPixelCorrection  { get; }
        ICameraParameter<bool> HwGainBoostIsEnabled  { get; }

        /// <summary>
        /// Command logic whose command type is plain object.
        /// </summary>
        ICommandLogic<object> DefineUserImageStylePreset  { get; }

        /// <summary>
        /// Streams whole parameter sets rather than single values.
        /// </summary>
        IObservable<ICameraParameterSet> RawCameraParameterSets { get; }

        ICameraParameter<bool> SnapAveragingIsEnabled { get; }
        ICameraParameter<int, Range<int>> SnapAveragingFrames { get; }
        ICameraParameter<bool> LiveAveragingIsEnabled { get; }
        ICameraParameter<int, Range<int>> LiveAveragingFrames { get; }

        ICameraParameter<WiderNoiseReduction> WiderNoiseReduction  { get; }
        ICameraParameter<int, Range<int>> WiderStrength  { get; }

        ICameraParameter<ToneMapping, Discrete<ToneMapping>> ToneMapping  { get; }

        /// <summary>
        /// The hardware gain appears in four forms: discrete doubles for decibel and factor, an int
        /// range for the index, and discrete ints for ISO.
        /// </summary>
        ICameraParameter<double, Discrete<double>> HwGainDecibel  { get; }
        ICameraParameter<double, Discrete<double>> HwGainFactor  { get; }
        ICameraParameter<int, Range<int>> HwGainIndexed  { get; }
        ICameraParameter<int, Discrete<int>> HwGainIso  { get; }
        ICameraParameter<bool> UseSnapModeInfoForLiveMode  { get; }
        ICameraParameter<LiveHdrQuality> LiveHdrQuality  { get; }
        ICameraParameter<int, Range<int>> LiveHdrContrast  { get; }
        ICameraParameter<int, Range<int>> LiveHdrBrightness  { get; }
        ICameraParameter<int, Range<int>> LiveHdrSaturation  { get; }
        ICameraParameter<LiveHdrAutoAdjust> LiveHdrAutoAdjust  { get; }
        ICameraParameter<int, Range<int>> LiveHdrTexture  { get; }
        ICameraParameter<LiveHdrAdjust> LiveHdrAdjust  { get; }

        ICameraParameter<bool> SyncShutterIsEnabled  { get; }
        ICameraParameter<int, Range<int>> SyncShutterFrameRate  { get; }

        ICameraParameter<string> Notes { get; }

        /// <summary>
        /// The HDR command logics below all take object as their command type.
        /// </summary>
        ICommandLogic<object> PreviewHdrLogic  { get; }

        ICommandLogic<object> RecalculateLiveHdrLogic  { get; }

        ICommandLogic<object> DetermineHdrExposureTimeManualLogic  { get; }
        ICommandLogic<object> DetermineHdrExposureRangeAutoLogic  { get; }

        /// <summary>
        /// Like other Discrete&lt;int, string&gt; parameters, each allowed mode value has a string
        /// info.
        /// </summary>
        ICameraParameter<int, Discrete<int, string>> AspectRatioMode  { get; }
    }
}
