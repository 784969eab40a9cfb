// Stand-in for the host application's camera side: a camera that keeps the parameters it is set and
// reports them on ParameterSets, and a camera manager that switches the active camera.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;
using Galsafen.Acquisition;
using Xv;
using Xv.Commands;

namespace Host
{
	public sealed class CameraParameterSet : ICameraParameterSet
	{
		public IParameter<int, IReadOnlyList<Tuple<int, string>>> AspectRatioMode { get; set; }
		public IParameter<int, IReadOnlyList<Tuple<int, string>>> AutoExposureRegionSize { get; set; }
		public bool AutoExposureSlowDownIsEnabled { get; set; }
		public IParameter<int, IRangeDefinition<int>> AutoExposureTargetValue { get; set; }
		public IParameter<double, ISteppedRangeDefinition<double>> Brightness { get; set; }
		public ColorModeValue ColorMode { get; set; }
		public IParameter<double, ISteppedRangeDefinition<double>> Contrast { get; set; }
		public bool DeblurIsEnabled { get; set; }
		public IParameter<long, Xv.ILongAperiodicRange> ExposureTime { get; set; }
		public IParameter<int, IReadOnlyList<Tuple<int, string>>> ExposureTimeCompensation { get; set; }
		public bool ExposureTimeIsAutomatic { get; set; }
		public bool ExposureTimeIsLocked { get; set; }
		public IParameter<long, Xv.ILongAperiodicRange> ExposureTimeMaxAutomatic { get; set; }
		public IParameter<double, ISteppedRangeDefinition<double>> Gain { get; set; }
		public IParameter<double, ISteppedRangeDefinition<double>> Gamma { get; set; }
		public long HdrAcquisitionTimeNs { get; set; }
		public double HdrExposureRangeIncrease { get; set; }
		public int HdrNumberFrames { get; set; }
		public IParameter<int, IReadOnlyList<Tuple<int, string>>> HotPixelCorrection { get; set; }
		public bool HwGainBoostIsEnabled { get; set; }
		public IParameter<double, IReadOnlyList<double>> HwGainDecibel { get; set; }
		public IParameter<double, IReadOnlyList<double>> HwGainFactor { get; set; }
		public IParameter<int, IRangeDefinition<int>> HwGainIndexed { get; set; }
		public IParameter<int, IReadOnlyList<int>> HwGainIso { get; set; }
		public IParameter<ImageStylePreset, IReadOnlyList<ImageStylePreset>> ImageStylePreset { get; set; }
		public IParameter<int, IRangeDefinition<int>> LiveAveragingFrames { get; set; }
		public bool LiveAveragingIsEnabled { get; set; }
		public LiveHdrAutoAdjust LiveHdrAutoAdjust { get; set; }
		public LiveHdrAdjust LiveHdrAdjust { get; set; }
		public IParameter<int, IRangeDefinition<int>> LiveHdrBrightness { get; set; }
		public IParameter<int, IRangeDefinition<int>> LiveHdrContrast { get; set; }
		public LiveHdrQuality LiveHdrQuality { get; set; }
		public IParameter<int, IRangeDefinition<int>> LiveHdrSaturation { get; set; }
		public IParameter<int, IRangeDefinition<int>> LiveHdrTexture { get; set; }
		public IParameter<int, IReadOnlyList<Tuple<int, CameraModeInfo>>> LiveMode { get; set; }
		public string Notes { get; set; }
		public bool PhotoBleachingPreventionIsEnabled { get; set; }
		public IParameter<double, IReadOnlyList<Tuple<double, string>>> PixelClock { get; set; }
		public bool PrimeDespeckleIsEnabled { get; set; }
		public bool PrimeEnhanceIsEnabled { get; set; }
		public IParameter<ToneMapping, IReadOnlyList<ToneMapping>> ToneMapping { get; set; }
		public IParameter<double, ISteppedRangeDefinition<double>> Saturation { get; set; }
		public IParameter<double, ISteppedRangeDefinition<double>> Sharpness { get; set; }
		public IParameter<int, IRangeDefinition<int>> SnapAveragingFrames { get; set; }
		public bool SnapAveragingIsEnabled { get; set; }
		public IParameter<int, IReadOnlyList<Tuple<int, CameraModeInfo>>> SnapMode { get; set; }
		public Int32Rect SubArray { get; set; }
		public bool SubArrayIsEnabled { get; set; }
		public bool SubArrayApplyToLiveIsEnabled { get; set; }
		public IParameter<int, IRangeDefinition<int>> SyncShutterFrameRate { get; set; }
		public bool SyncShutterIsEnabled { get; set; }
		public bool UseSnapModeInfoForLiveMode { get; set; }
		public WiderNoiseReduction WiderNoiseReduction { get; set; }
		public IParameter<int, IRangeDefinition<int>> WiderStrength { get; set; }

		internal CameraParameterSet Copy() => (CameraParameterSet)MemberwiseClone();
	}

	public sealed class CameraState : ICameraState
	{
		public int? SyncShutterFrameRate { get; set; }
	}

	public sealed class CenterAutoExposureRegion : Xv.Commands.ICenterAutoExposureRegion
	{
	}

	public sealed class Camera : ICamera
	{
		private readonly BehaviorSubject<CameraParameterSet> _parameterSets;
		private readonly BehaviorSubject<ICameraState> _states = new BehaviorSubject<ICameraState>(new CameraState());

		public Camera(int cameraId, CameraParameterSet parameters)
		{
			CameraID = cameraId;
			_parameterSets = new BehaviorSubject<CameraParameterSet>(parameters);
			CenterAutoExposureRegionLogic = new XvCommandHandler<CenterAutoExposureRegion>("Center", "Centers the auto exposure region", c =>
			{
				Requests.Add(nameof(CenterAutoExposureRegion));
				return Task.CompletedTask;
			});
		}

		public int CameraID { get; }
		public IObservable<ICameraParameterSet> ParameterSets => _parameterSets;
		public IObservable<ICameraState> States => _states;
		public CameraParameterSet Parameters => _parameterSets.Value;
		public IXvCommandHandler CenterAutoExposureRegionLogic { get; }

		/// <summary>The camera's own actions (HDR, presets) in the order they were asked for.</summary>
		public List<string> Requests { get; } = new List<string>();

		public Task DetermineHdrExposureRangeAsync(bool automatic) => Request(nameof(DetermineHdrExposureRangeAsync));
		public Task DefineUserImageStylePreset() => Request(nameof(DefineUserImageStylePreset));
		public Task PreviewHdrAsync() => Request(nameof(PreviewHdrAsync));
		public Task RecalculateLiveHdr() => Request(nameof(RecalculateLiveHdr));

		public Task SetAspectRatioMode(int aspectRatioId) => Change(p => p.AspectRatioMode = With(p.AspectRatioMode, aspectRatioId));
		public Task SetAutoExposureRegionSize(int exposureRegionSize) => Change(p => p.AutoExposureRegionSize = With(p.AutoExposureRegionSize, exposureRegionSize));
		public Task SetAutoExposureSlowDownIsEnabled(bool isEnabled) => Change(p => p.AutoExposureSlowDownIsEnabled = isEnabled);
		public Task SetAutoExposureTargetValue(int targetValue) => Change(p => p.AutoExposureTargetValue = With(p.AutoExposureTargetValue, targetValue));
		public Task SetBrightness(double brightness) => Change(p => p.Brightness = With(p.Brightness, brightness));
		public Task SetColorMode(ColorModeValue colorMode) => Change(p => p.ColorMode = colorMode);
		public Task SetContrast(double contrast) => Change(p => p.Contrast = With(p.Contrast, contrast));
		public Task SetDeblurIsEnabled(bool isEnabled) => Change(p => p.DeblurIsEnabled = isEnabled);
		public Task SetExposureTime(long nanoseconds) => Change(p => p.ExposureTime = With(p.ExposureTime, nanoseconds));
		public Task SetExposureTimeCompensation(int exposureTimeCompensation) => Change(p => p.ExposureTimeCompensation = With(p.ExposureTimeCompensation, exposureTimeCompensation));
		public Task SetExposureTimeIsAutomatic(bool isAutomatic) => Change(p => p.ExposureTimeIsAutomatic = isAutomatic);
		public Task SetExposureTimeIsLocked(bool isLocked) => Change(p => p.ExposureTimeIsLocked = isLocked);
		public Task SetExposureTimeMaxAutomatic(long nanoseconds) => Change(p => p.ExposureTimeMaxAutomatic = With(p.ExposureTimeMaxAutomatic, nanoseconds));
		public Task SetGain(double gain) => Change(p => p.Gain = With(p.Gain, gain));
		public Task SetGamma(double gamma) => Change(p => p.Gamma = With(p.Gamma, gamma));
		public Task SetHotPixelCorrection(int hotPixelCorrection) => Change(p => p.HotPixelCorrection = With(p.HotPixelCorrection, hotPixelCorrection));
		public Task SetHwGainBoostIsEnabled(bool isEnabled) => Change(p => p.HwGainBoostIsEnabled = isEnabled);
		public Task SetHwGainDecibel(double gainDecibel) => Change(p => p.HwGainDecibel = With(p.HwGainDecibel, gainDecibel));
		public Task SetHwGainFactor(double gainFactor) => Change(p => p.HwGainFactor = With(p.HwGainFactor, gainFactor));
		public Task SetHwGainIndexed(int gainIndex) => Change(p => p.HwGainIndexed = With(p.HwGainIndexed, gainIndex));
		public Task SetHwGainIso(int gainISO) => Change(p => p.HwGainIso = With(p.HwGainIso, gainISO));
		public Task SetImageStylePreset(ImageStylePreset preset) => Change(p => p.ImageStylePreset = With(p.ImageStylePreset, preset));
		public Task SetLiveAveragingFrames(int frameCount) => Change(p => p.LiveAveragingFrames = With(p.LiveAveragingFrames, frameCount));
		public Task SetLiveAveragingIsEnabled(bool isEnabled) => Change(p => p.LiveAveragingIsEnabled = isEnabled);
		public Task SetLiveHdrAdjust(LiveHdrAdjust adjustMode) => Change(p => p.LiveHdrAdjust = adjustMode);
		public Task SetLiveHdrAutoAdjust(LiveHdrAutoAdjust autoAdjustMode) => Change(p => p.LiveHdrAutoAdjust = autoAdjustMode);
		public Task SetLiveHdrBrightness(int brightness) => Change(p => p.LiveHdrBrightness = With(p.LiveHdrBrightness, brightness));
		public Task SetLiveHdrContrast(int contrast) => Change(p => p.LiveHdrContrast = With(p.LiveHdrContrast, contrast));
		public Task SetLiveHdrQuality(LiveHdrQuality quality) => Change(p => p.LiveHdrQuality = quality);
		public Task SetLiveHdrSaturation(int saturation) => Change(p => p.LiveHdrSaturation = With(p.LiveHdrSaturation, saturation));
		public Task SetLiveHdrTexture(int texture) => Change(p => p.LiveHdrTexture = With(p.LiveHdrTexture, texture));
		public Task SetLiveMode(int liveModeId) => Change(p => p.LiveMode = With(p.LiveMode, liveModeId));
		public Task SetNotes(string notes) => Change(p => p.Notes = notes);
		public Task SetPhotoBleachingPreventionIsEnabled(bool isEnabled) => Change(p => p.PhotoBleachingPreventionIsEnabled = isEnabled);
		public Task SetPixelClock(double pixelclock) => Change(p => p.PixelClock = With(p.PixelClock, pixelclock));
		public Task SetPrimeDespeckleIsEnabled(bool isEnabled) => Change(p => p.PrimeDespeckleIsEnabled = isEnabled);
		public Task SetPrimeEnhanceIsEnabled(bool isEnabled) => Change(p => p.PrimeEnhanceIsEnabled = isEnabled);
		public Task SetSaturation(double saturation) => Change(p => p.Saturation = With(p.Saturation, saturation));
		public Task SetSharpness(double sharpness) => Change(p => p.Sharpness = With(p.Sharpness, sharpness));
		public Task SetSnapAveragingFrames(int frameCount) => Change(p => p.SnapAveragingFrames = With(p.SnapAveragingFrames, frameCount));
		public Task SetSnapAveragingIsEnabled(bool isEnabled) => Change(p => p.SnapAveragingIsEnabled = isEnabled);
		public Task SetSubArray(System.Windows.Int32Rect rect) => Change(p => p.SubArray = rect);
		public Task SetSubArrayApplyToLiveIsEnabled(bool isEnabled) => Change(p => p.SubArrayApplyToLiveIsEnabled = isEnabled);
		public Task SetSubArrayIsEnabled(bool isEnabled) => Change(p => p.SubArrayIsEnabled = isEnabled);
		public Task SetSnapMode(int snapModeId) => Change(p => p.SnapMode = With(p.SnapMode, snapModeId));
		public Task SetToneMapping(ToneMapping toneMappingMode) => Change(p => p.ToneMapping = With(p.ToneMapping, toneMappingMode));
		public Task SetUseSnapModeInfoForLiveMode(bool use) => Change(p => p.UseSnapModeInfoForLiveMode = use);
		public Task SetWiderNoiseReduction(WiderNoiseReduction noiseReduction) => Change(p => p.WiderNoiseReduction = noiseReduction);
		public Task SetWiderStrength(int strength) => Change(p => p.WiderStrength = With(p.WiderStrength, strength));
		public Task SetSyncShutterFrameRate(int framerate) => Change(p => p.SyncShutterFrameRate = With(p.SyncShutterFrameRate, framerate));
		public Task SetSyncShutterIsEnabled(bool isEnabled) => Change(p => p.SyncShutterIsEnabled = isEnabled);

		/// <summary>A shutter in sync runs at the set frame rate; the camera reports it while sync is on.</summary>
		private Task Change(Action<CameraParameterSet> change)
		{
			var next = _parameterSets.Value.Copy();
			change(next);
			_parameterSets.OnNext(next);
			_states.OnNext(new CameraState { SyncShutterFrameRate = next.SyncShutterIsEnabled ? next.SyncShutterFrameRate?.Value : null });
			return Task.CompletedTask;
		}

		private Task Request(string name)
		{
			Requests.Add(name);
			return Task.CompletedTask;
		}

		private static IParameter<TValue, TDefinition> With<TValue, TDefinition>(IParameter<TValue, TDefinition> parameter, TValue value) =>
			new Parameter<TValue, TDefinition>(value, parameter.Definition);
	}

	public sealed class CameraInfo : ICameraInfo
	{
		public int CameraId { get; set; }
		public string Name { get; set; }
	}

	/// <summary>Lists its cameras and makes the one asked for active.</summary>
	public sealed class CameraManager : ICameraManager
	{
		private sealed class State : ICameraManagerState
		{
			public IReadOnlyList<ICameraInfo> CameraInfos { get; set; }
			public ICamera ActiveCamera { get; set; }
			public bool CanSwitchCamera { get; set; }
		}

		private readonly IReadOnlyDictionary<ICameraInfo, Camera> _cameras;
		private readonly BehaviorSubject<ICameraManagerState> _states;

		public CameraManager(IReadOnlyDictionary<ICameraInfo, Camera> cameras)
		{
			_cameras = cameras;
			_states = new BehaviorSubject<ICameraManagerState>(new State { CameraInfos = cameras.Keys.ToList(), ActiveCamera = cameras.Values.FirstOrDefault(), CanSwitchCamera = cameras.Count > 1 });
		}

		public IObservable<ICameraManagerState> States => _states;

		public Task SetCamera(int cameraId)
		{
			var camera = _cameras.Values.FirstOrDefault(c => c.CameraID == cameraId);
			if (camera == null)
				return Task.FromException(new ArgumentException($"No camera {cameraId}.", nameof(cameraId)));
			_states.OnNext(new State { CameraInfos = _states.Value.CameraInfos, ActiveCamera = camera, CanSwitchCamera = _states.Value.CanSwitchCamera });
			return Task.CompletedTask;
		}
	}
}
