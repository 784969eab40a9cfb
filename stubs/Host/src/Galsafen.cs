// Stand-in for the host application that loads 001 (AppComponents): contracts it hands in; the plain implementations stand in src/Impl.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Xv;

namespace Galsafen.Acquisition
{
	public interface ICamera
	{
		IObservable<ICameraParameterSet> ParameterSets { get; }
		IObservable<ICameraState> States { get; }
		int CameraID { get; }
		Xv.Commands.IXvCommandHandler CenterAutoExposureRegionLogic { get; }
		Task DetermineHdrExposureRangeAsync(bool automatic);
		Task DefineUserImageStylePreset();
		Task PreviewHdrAsync();
		Task RecalculateLiveHdr();
		Task SetAspectRatioMode(int aspectRatioId);
		Task SetAutoExposureRegionSize(int exposureRegionSize);
		Task SetAutoExposureSlowDownIsEnabled(bool isEnabled);
		Task SetAutoExposureTargetValue(int targetValue);
		Task SetBrightness(double brightness);
		Task SetColorMode(ColorModeValue colorMode);
		Task SetContrast(double contrast);
		Task SetDeblurIsEnabled(bool isEnabled);
		Task SetExposureTime(long nanoseconds);
		Task SetExposureTimeCompensation(int exposureTimeCompensation);
		Task SetExposureTimeIsAutomatic(bool isAutomatic);
		Task SetExposureTimeIsLocked(bool isLocked);
		Task SetExposureTimeMaxAutomatic(long nanoseconds);
		Task SetGain(double gain);
		Task SetGamma(double gamma);
		Task SetHotPixelCorrection(int hotPixelCorrection);
		Task SetHwGainBoostIsEnabled(bool isEnabled);
		Task SetHwGainDecibel(double gainDecibel);
		Task SetHwGainFactor(double gainFactor);
		Task SetHwGainIndexed(int gainIndex);
		Task SetHwGainIso(int gainISO);
		Task SetImageStylePreset(ImageStylePreset preset);
		Task SetLiveAveragingFrames(int frameCount);
		Task SetLiveAveragingIsEnabled(bool isEnabled);
		Task SetLiveHdrAdjust(LiveHdrAdjust adjustMode);
		Task SetLiveHdrAutoAdjust(LiveHdrAutoAdjust autoAdjustMode);
		Task SetLiveHdrBrightness(int brightness);
		Task SetLiveHdrContrast(int contrast);
		Task SetLiveHdrQuality(LiveHdrQuality quality);
		Task SetLiveHdrSaturation(int saturation);
		Task SetLiveHdrTexture(int texture);
		Task SetLiveMode(int liveModeId);
		Task SetNotes(string notes);
		Task SetPhotoBleachingPreventionIsEnabled(bool isEnabled);
		Task SetPixelClock(double pixelclock);
		Task SetPrimeDespeckleIsEnabled(bool isEnabled);
		Task SetPrimeEnhanceIsEnabled(bool isEnabled);
		Task SetSaturation(double saturation);
		Task SetSharpness(double sharpness);
		Task SetSnapAveragingFrames(int frameCount);
		Task SetSnapAveragingIsEnabled(bool isEnabled);
		Task SetSubArray(System.Windows.Int32Rect rect);
		Task SetSubArrayApplyToLiveIsEnabled(bool isEnabled);
		Task SetSubArrayIsEnabled(bool isEnabled);
		Task SetSnapMode(int snapModeId);
		Task SetToneMapping(ToneMapping toneMappingMode);
		Task SetUseSnapModeInfoForLiveMode(bool use);
		Task SetWiderNoiseReduction(WiderNoiseReduction noiseReduction);
		Task SetWiderStrength(int strength);
		Task SetSyncShutterFrameRate(int framerate);
		Task SetSyncShutterIsEnabled(bool isEnabled);
	}

	public interface ICameraManager
	{
		IObservable<ICameraManagerState> States { get; }
		Task SetCamera(int cameraId);
	}

	public interface IAcquisitionProcessManager : IObservable<ProcessStateChanged>, IObservable<IProcessInfo>, IObservable<IPrepareStartProcessInfo>
	{
		IComplexAcquisitionParameterController GetComplexAcquisitionParameterController();
		IHalationRemovalParameterController GetHalationRemovalParameterController();
		IOneTouchEFIParameterController GetOneTouchEFIParameterController();
		IInstantMiaParameterController GetInstantMIAParameterController();
		IManualMiaParameterController GetManualMIAParameterController();
		void StartProcess(Process process);
	}
	public interface ICameraParameterSet
	{
		IParameter<int, IReadOnlyList<Tuple<int, string>>> AspectRatioMode { get; }
		IParameter<int, IReadOnlyList<Tuple<int, string>>> AutoExposureRegionSize { get; }
		bool AutoExposureSlowDownIsEnabled { get; }
		IParameter<int, IRangeDefinition<int>> AutoExposureTargetValue { get; }
		IParameter<double, ISteppedRangeDefinition<double>> Brightness { get; }
		ColorModeValue ColorMode { get; }
		IParameter<double, ISteppedRangeDefinition<double>> Contrast { get; }
		bool DeblurIsEnabled { get; }
		IParameter<long, Xv.ILongAperiodicRange> ExposureTime { get; }
		IParameter<int, IReadOnlyList<Tuple<int, string>>> ExposureTimeCompensation { get; }
		bool ExposureTimeIsAutomatic { get; }
		bool ExposureTimeIsLocked { get; }
		IParameter<long, Xv.ILongAperiodicRange> ExposureTimeMaxAutomatic { get; }
		IParameter<double, ISteppedRangeDefinition<double>> Gain { get; }
		IParameter<double, ISteppedRangeDefinition<double>> Gamma { get; }
		long HdrAcquisitionTimeNs { get; }
		double HdrExposureRangeIncrease { get; }
		int HdrNumberFrames { get; }
		IParameter<int, IReadOnlyList<Tuple<int, string>>> HotPixelCorrection { get; }
		bool HwGainBoostIsEnabled { get; }
		IParameter<double, IReadOnlyList<double>> HwGainDecibel { get; }
		IParameter<double, IReadOnlyList<double>> HwGainFactor { get; }
		IParameter<int, IRangeDefinition<int>> HwGainIndexed { get; }
		IParameter<int, IReadOnlyList<int>> HwGainIso { get; }
		IParameter<ImageStylePreset, IReadOnlyList<ImageStylePreset>> ImageStylePreset { get; }
		IParameter<int, IRangeDefinition<int>> LiveAveragingFrames { get; }
		bool LiveAveragingIsEnabled { get; }
		LiveHdrAutoAdjust LiveHdrAutoAdjust { get; }
		LiveHdrAdjust LiveHdrAdjust { get; }
		IParameter<int, IRangeDefinition<int>> LiveHdrBrightness { get; }
		IParameter<int, IRangeDefinition<int>> LiveHdrContrast { get; }
		LiveHdrQuality LiveHdrQuality { get; }
		IParameter<int, IRangeDefinition<int>> LiveHdrSaturation { get; }
		IParameter<int, IRangeDefinition<int>> LiveHdrTexture { get; }
		IParameter<int, IReadOnlyList<Tuple<int, CameraModeInfo>>> LiveMode { get; }
		string Notes { get; }
		bool PhotoBleachingPreventionIsEnabled { get; }
		IParameter<double, IReadOnlyList<Tuple<double, string>>> PixelClock { get; }
		bool PrimeDespeckleIsEnabled { get; }
		bool PrimeEnhanceIsEnabled { get; }
		IParameter<ToneMapping, IReadOnlyList<ToneMapping>> ToneMapping { get; }
		IParameter<double, ISteppedRangeDefinition<double>> Saturation { get; }
		IParameter<double, ISteppedRangeDefinition<double>> Sharpness { get; }
		IParameter<int, IRangeDefinition<int>> SnapAveragingFrames { get; }
		bool SnapAveragingIsEnabled { get; }
		IParameter<int, IReadOnlyList<Tuple<int, CameraModeInfo>>> SnapMode { get; }
		Int32Rect SubArray { get; }
		bool SubArrayIsEnabled { get; }
		bool SubArrayApplyToLiveIsEnabled { get; }
		IParameter<int, IRangeDefinition<int>> SyncShutterFrameRate { get; }
		bool SyncShutterIsEnabled { get; }
		bool UseSnapModeInfoForLiveMode { get; }
		WiderNoiseReduction WiderNoiseReduction { get; }
		IParameter<int, IRangeDefinition<int>> WiderStrength { get; }
	}

	public interface ISteppedRangeDefinition<T>
	{
		T Minimum { get; }
		T Maximum { get; }
		T Stepping { get; }
	}

	public interface ICameraManagerState
	{
		IReadOnlyList<ICameraInfo> CameraInfos { get; }
		ICamera ActiveCamera { get; }
		bool CanSwitchCamera { get; }
	}

	public interface ICameraInfo
	{
		int CameraId { get; }
		string Name { get; }
	}

	public interface ICameraState
	{
		int? SyncShutterFrameRate { get; }
	}

	public class CameraModeInfo
	{
		public Size FrameSize { get; set; }
	}

	public enum ColorModeValue
	{
	}

	public enum ImageStylePreset
	{
	}

	public enum LiveHdrAdjust
	{
	}

	public enum LiveHdrAutoAdjust
	{
	}

	public enum LiveHdrQuality
	{
	}

	public enum ToneMapping
	{
	}

	public enum WiderNoiseReduction
	{
	}

	public enum SavingDestination
	{
	}

	public interface ISavingSettings
	{
	}

	public interface IComplexAcquisitionParameterController
	{
		IObservable<IComplexAcquisitionParameterDefinitions> ParameterDefinitions { get; }
		IZStackParameterController GetZStackParameterController(ZStackControllerType type);
	}

	public interface IComplexAcquisitionParameterDefinitions
	{
		ZStackControllerType CurrentZStackType { get; }
	}

	public enum ZStackControllerType
	{
		Absolute,
		Relative
	}

	public interface IZStackParameterController
	{
		IObservable<IZStackParameterDefinitionsZDriveState> ParameterDefinitionsZDriveState { get; }
		void MoveStageToZPosition(double position);
		void SetEFI(bool enable);
		void SetLayers(int layers);
		void SetStepping(double stepping);
		void SetStepSizeMode(ZStackStepSizeMode mode);
		void SetLockingMode(ZStackLockingMode mode);
	}

	public interface IZStackParameterControllerAbsolute : IZStackParameterController
	{
		IObservable<IZStackParameterDefinitionsAbsolute> ParameterDefinitions { get; }
		void SetStart(double start);
		void SetEnd(double end);
	}

	public interface IZStackParameterControllerRelative : IZStackParameterController
	{
		IObservable<IZStackParameterDefinitionsRelative> ParameterDefinitions { get; }
		void SetRange(double range);
		void SetTowards(double towards);
		void SetAway(double away);
	}

	public interface IZStackParameterDefinitionsAbsolute
	{
		EFIParameterType Efi { get; }
		IMicroMeterRangeParameterType Start { get; }
		IMicroMeterRangeParameterType End { get; }
		IMicroMeterRangeParameterType Stepping { get; }
		IOptionalMicroMeterRangeParameterType RecommendedStepSize { get; }
		ILayersParameterType Layers { get; }
		ZStackStepSizeMode StepSizeMode { get; }
		ZStackLockingMode LockingMode { get; }
		EnabledParameterType HeightMapEnabledEFI { get; }
	}

	public interface IZStackParameterDefinitionsRelative
	{
		EFIParameterType Efi { get; }
		IMicroMeterRangeParameterType Towards { get; }
		IMicroMeterRangeParameterType Range { get; }
		IMicroMeterRangeParameterType Away { get; }
		IMicroMeterRangeParameterType Stepping { get; }
		IOptionalMicroMeterRangeParameterType RecommendedStepSize { get; }
		ILayersParameterType Layers { get; }
		ZStackStepSizeMode StepSizeMode { get; }
		ZStackLockingMode LockingMode { get; }
		EnabledParameterType HeightMapEnabledEFI { get; }
		EnabledParameterType AutofocusActive { get; }
	}

	public interface IZStackParameterDefinitionsZDriveState
	{
		EnabledParameterType IsConnected { get; }
		EnabledParameterType IsLocked { get; }
		IMicroMeterRangeParameterType CurPosition { get; }
		IOptionalMicroMeterRangeParameterType LimitLower { get; }
		IOptionalMicroMeterRangeParameterType LimitUpper { get; }
		IOptionalMicroMeterRangeParameterType NyquistStepSize { get; }
		IMicroMeterRangeParameterType StepSizeQuantum { get; }
		EnabledParameterType IsEscaped { get; }
	}

	public interface IMicroMeterRangeParameterType : IParameter<double, IRangeDefinition<double>>
	{
	}

	public interface IOptionalMicroMeterRangeParameterType : IParameter<double, IRangeDefinition<double>>
	{
	}

	public interface ILayersParameterType : IParameter<int, IRangeDefinition<int>>
	{
	}

	public struct EnabledParameterType
	{
		public bool Value { get; set; }
	}

	public struct EFIParameterType
	{
		public bool Value { get; set; }
	}

	public interface IHalationRemovalParameterController
	{
	}

	public interface IOneTouchEFIParameterController
	{
	}

	public interface IInstantMiaParameterController
	{
	}

	public interface IManualMiaParameterController
	{
		IObservable<IManualMiaParameterDefinitions> ParameterDefinitions { get; }
		void SetAutoAlign(bool align);
	}

	public interface IManualMiaParameterDefinitions
	{
		EnabledParameterType AutoAlign { get; }
	}

	public interface ILiveImageSignaler
	{
		IObservable<ILiveImageInfo> LiveImageInfos { get; }
		void EnableFocusIndicator(bool enable);
	}

	public interface ILiveImageInfo
	{
		bool FocusIndicatorAvailable { get; }
		bool FocusPeakingAvailable { get; }
		IObservable<FocusInfo> FocusInfos { get; }
	}

	public struct FocusInfo
	{
	}

	public class Process
	{
	}

	public class ProcessStateChanged
	{
	}

	public interface IProcessInfo
	{
	}

	public interface IPrepareStartProcessInfo
	{
	}

	public enum ZStackStepSizeMode
	{
		Manual,
		Fine,
		Fast
	}

	public enum ZStackLockingMode
	{
		KeepNothing,
		KeepLayers,
		KeepStep,
		KeepLayersAndStep
	}
}

namespace Galsafen.General
{
	public interface ILoggingSystem
	{
		void Log(ELogLevel level, string message);
	}

	public enum ELogLevel
	{
		ELogLevel_Trace,
		ELogLevel_Debug,
		ELogLevel_Info,
		ELogLevel_Warning,
		ELogLevel_Error
	}
}

namespace Galsafen.Help
{
	public interface IHelp
	{
		void ShowContextHelp(int topicId);
	}
}

namespace Galsafen.Doc
{
	public interface ICropController
	{
		IObservable<ICropData> CropData { get; }
		bool CalibrationOk { get; }
		double PositionX { set; }
		double PositionY { set; }
		double SizeX { set; }
		double SizeY { set; }
		string UnitLocalizedString { get; }
		bool UseCalibration { get; set; }
		bool RestorePossible { get; }
		void PerformRestore();
	}

	public interface ICropData
	{
	}
}
