/*
 * Holds one camera parameter for every CameraParameterId and feeds them all from whichever camera
 * the camera manager reports as active. All parameters share one replayed stream of parameter
 * sets, and the Camera setter swaps the upstream subscription on each camera change. Parameters
 * and command logics resolve the camera when they are used, not when they are built, so they
 * follow camera switches without being recreated. The constructor builds the parameters, then the
 * typed views, then subscribes to the manager; Dispose tears these subscriptions down.
 */
using Xv.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Windows;
using AppComponents.Commands;
using AppComponents.Error;
using AppComponents.Properties;
using Galsafen.Acquisition;
using static System.Reactive.Linq.Observable;

namespace AppComponents.CameraParameters
{
	sealed class CameraParameterCollection : ICameraParameterCollection, IDisposable
	{
		/// <summary>
		/// Subscription to the manager's states, which drives the Camera setter; disposed in
		/// Dispose.
		/// </summary>
		private readonly IDisposable _cameraManagerSubscription;
		/// <summary>
		/// Long-lived logic handed to callers; on each camera switch it is connected to the new
		/// camera's own logic, and that connection lives in _cameraSubscriptions.
		/// </summary>
		private readonly XvCommandLogic _centerAutoExposureRegionLogic;
		private ICamera _camera;
		/// <summary>
		/// Buffer size 1 lets a late subscriber receive the latest set at once. A camera switch
		/// does not clear it, so until the new camera emits, or after the camera becomes null, the
		/// previous camera's last set is still replayed.
		/// </summary>
		private readonly ReplaySubject<ICameraParameterSet> _cameraParameterSets = new ReplaySubject<ICameraParameterSet>(1);
		/// <summary>
		/// Filled in the constructor with one entry per enum value and not changed afterwards, so
		/// the indexer finds every defined id.
		/// </summary>
		private readonly Dictionary<CameraParameterId, CameraParameter> _cameraParameters = new Dictionary<CameraParameterId, CameraParameter>();
		/// <summary>
		/// Holds only what belongs to the current camera; cleared and refilled in the Camera
		/// setter.
		/// </summary>
		private readonly CompositeDisposable _cameraSubscriptions = new CompositeDisposable();

		public CameraParameterCollection(ICameraManager cameraManager, ErrorRouter errorRouter)
		{
			if (cameraManager == null)
			{
				throw new ArgumentNullException(nameof(cameraManager));
			}
			if (errorRouter == null)
			{
				throw new ArgumentNullException(nameof(errorRouter));
			}
			// The camera delegate reads Camera at the moment a value is set, so a parameter built
			// before any camera exists writes to whatever camera is active later.
			foreach (var parameterId in Enum.GetValues(typeof(CameraParameterId)).Cast<CameraParameterId>())
			{
				_cameraParameters.Add(parameterId, CameraParameter.Create(parameterId, () => Camera, _cameraParameterSets, errorRouter));
			}
			// Each cast must match the shape Create chose by reflection: if the Gain property type
			// has a double Value and a Definition that maps to SteppedRange<double>, Create builds
			// CameraParameter<double, SteppedRange<double>> and the cast succeeds; any mismatch
			// throws InvalidCastException during construction.
			AspectRatioMode = (ICameraParameter<int, Discrete<int, string>>)this[CameraParameterId.AspectRatioMode];
			AutoExposureRegionSize = (ICameraParameter<int, Discrete<int, string>>)this[CameraParameterId.AutoExposureRegionSize];
			AutoExposureSlowDownIsEnabled = (ICameraParameter<bool>)this[CameraParameterId.AutoExposureSlowDownIsEnabled];
			AutoExposureTargetValue = (ICameraParameter<int, Range<int>>)this[CameraParameterId.AutoExposureTargetValue];
			Brightness = (ICameraParameter<double, SteppedRange<double>>)this[CameraParameterId.Brightness];
			ColorMode = (ICameraParameter<ColorModeValue>)this[CameraParameterId.ColorMode];
			Contrast = (ICameraParameter<double, SteppedRange<double>>)this[CameraParameterId.Contrast];
			DeblurIsEnabled = (ICameraParameter<bool>)this[CameraParameterId.DeblurIsEnabled];
			ExposureTime = (ICameraParameter<long, AperiodicRange<long>>)this[CameraParameterId.ExposureTime];
			ExposureTimeCompensation = (ICameraParameter<int, Discrete<int, string>>)this[CameraParameterId.ExposureTimeCompensation];
			ExposureTimeIsAutomatic = (ICameraParameter<bool>)this[CameraParameterId.ExposureTimeIsAutomatic];
			ExposureTimeIsLocked = (ICameraParameter<bool>)this[CameraParameterId.ExposureTimeIsLocked];
			ExposureTimeMaxAutomatic = (ICameraParameter<long, AperiodicRange<long>>)this[CameraParameterId.ExposureTimeMaxAutomatic];
			Gain = (ICameraParameter<double, SteppedRange<double>>)this[CameraParameterId.Gain];
			Gamma = (ICameraParameter<double, SteppedRange<double>>)this[CameraParameterId.Gamma];
			// The two-argument type derives from the one-argument type, so casting to
			// ICameraParameter<TValue> succeeds whether or not the property type has a Definition
			// member.
			HdrAcquisitionTimeNs = (ICameraParameter<long>)this[CameraParameterId.HdrAcquisitionTimeNs];
			HdrExposureRangeIncrease = (ICameraParameter<double>)this[CameraParameterId.HdrExposureRangeIncrease];
			HdrNumberFrames = (ICameraParameter<int>)this[CameraParameterId.HdrNumberFrames];
			HotPixelCorrection = (ICameraParameter<int, Discrete<int, string>>)this[CameraParameterId.HotPixelCorrection];
			HwGainBoostIsEnabled = (ICameraParameter<bool>)this[CameraParameterId.HwGainBoostIsEnabled];
			HwGainDecibel = (ICameraParameter<double, Discrete<double>>)this[CameraParameterId.HwGainDecibel];
			HwGainFactor = (ICameraParameter<double, Discrete<double>>)this[CameraParameterId.HwGainFactor];
			HwGainIndexed = (ICameraParameter<int, Range<int>>)this[CameraParameterId.HwGainIndexed];
			HwGainIso = (ICameraParameter<int, Discrete<int>>)this[CameraParameterId.HwGainIso];
			ImageStylePreset = (ICameraParameter<ImageStylePreset, Discrete<ImageStylePreset>>)this[CameraParameterId.ImageStylePreset];
			LiveAveragingFrames = (ICameraParameter<int, Range<int>>)this[CameraParameterId.LiveAveragingFrames];
			LiveAveragingIsEnabled = (ICameraParameter<bool>)this[CameraParameterId.LiveAveragingIsEnabled];
			LiveHdrAutoAdjust = (ICameraParameter<LiveHdrAutoAdjust>)this[CameraParameterId.LiveHdrAutoAdjust];
			LiveHdrAdjust = (ICameraParameter<LiveHdrAdjust>)this[CameraParameterId.LiveHdrAdjust];
			LiveHdrBrightness = (ICameraParameter<int, Range<int>>)this[CameraParameterId.LiveHdrBrightness];
			LiveHdrContrast = (ICameraParameter<int, Range<int>>)this[CameraParameterId.LiveHdrContrast];
			LiveHdrQuality = (ICameraParameter<LiveHdrQuality>)this[CameraParameterId.LiveHdrQuality];
			LiveHdrSaturation = (ICameraParameter<int, Range<int>>)this[CameraParameterId.LiveHdrSaturation];
			LiveHdrTexture = (ICameraParameter<int, Range<int>>)this[CameraParameterId.LiveHdrTexture];
			LiveMode = (ICameraParameter<int, Discrete<int, CameraModeInfo>>)this[CameraParameterId.LiveMode];
			Notes = (ICameraParameter<string>)this[CameraParameterId.Notes];
			PhotoBleachingPreventionIsEnabled = (ICameraParameter<bool>)this[CameraParameterId.PhotoBleachingPreventionIsEnabled];
			PixelClock = (ICameraParameter<double, Discrete<double, string>>)this[CameraParameterId.PixelClock];
			PrimeDespeckleIsEnabled = (ICameraParameter<bool>)this[CameraParameterId.PrimeDespeckleIsEnabled];
			PrimeEnhanceIsEnabled = (ICameraParameter<bool>)this[CameraParameterId.PrimeEnhanceIsEnabled];
			ToneMapping = (ICameraParameter<ToneMapping, Discrete<ToneMapping>>)this[CameraParameterId.ToneMapping];
			Saturation = (ICameraParameter<double, SteppedRange<double>>)this[CameraParameterId.Saturation];
			Sharpness = (ICameraParameter<double, SteppedRange<double>>)this[CameraParameterId.Sharpness];
			SnapAveragingFrames = (ICameraParameter<int, Range<int>>)this[CameraParameterId.SnapAveragingFrames];
			SnapAveragingIsEnabled = (ICameraParameter<bool>)this[CameraParameterId.SnapAveragingIsEnabled];
			SnapMode = (ICameraParameter<int, Discrete<int, CameraModeInfo>>)this[CameraParameterId.SnapMode];
			SubArray = (ICameraParameter<Int32Rect>)this[CameraParameterId.SubArray];
			SubArrayIsEnabled = (ICameraParameter<bool>)this[CameraParameterId.SubArrayIsEnabled];
			SubArrayApplyToLiveIsEnabled = (ICameraParameter<bool>)this[CameraParameterId.SubArrayApplyToLiveIsEnabled];
			SyncShutterFrameRate = (ICameraParameter<int, Range<int>>)this[CameraParameterId.SyncShutterFrameRate];
			SyncShutterIsEnabled = (ICameraParameter<bool>)this[CameraParameterId.SyncShutterIsEnabled];
			UseSnapModeInfoForLiveMode = (ICameraParameter<bool>)this[CameraParameterId.UseSnapModeInfoForLiveMode];
			WiderNoiseReduction = (ICameraParameter<WiderNoiseReduction>)this[CameraParameterId.WiderNoiseReduction];
			WiderStrength = (ICameraParameter<int, Range<int>>)this[CameraParameterId.WiderStrength];
			// Created before the manager subscription below because the Camera setter connects
			// this logic and may run during construction.
			_centerAutoExposureRegionLogic = new XvCommandLogic();
			// These lambdas read _camera only when a command executes, so they act on whichever
			// camera is active then.
			DefineUserImageStylePreset = new CommandLogic(() => _camera.DefineUserImageStylePreset());
			DetermineHdrExposureRangeAutoLogic = new CommandLogic(() => _camera.DetermineHdrExposureRangeAsync(true));
			DetermineHdrExposureTimeManualLogic = new CommandLogic(() => _camera.DetermineHdrExposureRangeAsync(false));
			PreviewHdrLogic = new CommandLogic(() => _camera.PreviewHdrAsync());
			RecalculateLiveHdrLogic = new CommandLogic(() => _camera.RecalculateLiveHdr());
			// Subscribed last: if States emits on subscription, the Camera setter runs at once and
			// needs every field above to be initialised.
			_cameraManagerSubscription = cameraManager.States.Subscribe(s =>
			{
				Camera = s.ActiveCamera;
			});
		}

		/// <summary>
		/// Disposes the command logic, stops following the manager, then drops the subscriptions to
		/// the current camera.
		/// </summary>
		public void Dispose()
		{
			_centerAutoExposureRegionLogic.Dispose();
			_cameraManagerSubscription.Dispose();
			_cameraSubscriptions.Dispose();
		}

		/// <summary>
		/// Returns the same instance the typed properties are cast from, so both routes observe and
		/// set the same parameter.
		/// </summary>
		public ICameraParameter this[CameraParameterId id] => _cameraParameters[id];
		public ICameraParameter<int, Discrete<int, string>> AspectRatioMode { get; }
		public ICameraParameter<int, Discrete<int, string>> AutoExposureRegionSize { get; }
		public ICameraParameter<bool> AutoExposureSlowDownIsEnabled { get; }
		public ICameraParameter<int, Range<int>> AutoExposureTargetValue { get; }
		public ICameraParameter<double, SteppedRange<double>> Brightness { get; }
		/// <summary>
		/// Exposes the collection's own logic rather than the camera's, so a caller's reference
		/// survives camera switches.
		/// </summary>
		public ICommandLogic<IXvCommand> CenterAutoExposureRegionLogic => _centerAutoExposureRegionLogic;
		public ICameraParameter<ColorModeValue> ColorMode { get; }
		public ICameraParameter<double, SteppedRange<double>> Contrast { get; }
		public ICameraParameter<bool> DeblurIsEnabled { get; }
		/// <summary>
		/// Each command logic reports every execution as a task and calls into the camera active at
		/// execution time.
		/// </summary>
		public ICommandLogic<object> DefineUserImageStylePreset { get; }
		public ICommandLogic<object> DetermineHdrExposureRangeAutoLogic { get; }
		public ICommandLogic<object> DetermineHdrExposureTimeManualLogic { get; }
		public ICameraParameter<int, Discrete<int, string>> ExposureTimeCompensation { get; }
		public ICameraParameter<long, AperiodicRange<long>> ExposureTime { get; }
		public ICameraParameter<bool> ExposureTimeIsLocked { get; }
		public ICameraParameter<bool> ExposureTimeIsAutomatic { get; }
		public ICameraParameter<long, AperiodicRange<long>> ExposureTimeMaxAutomatic { get; }
		public ICameraParameter<double, SteppedRange<double>> Gain { get; }
		public ICameraParameter<double, SteppedRange<double>> Gamma { get; }
		public ICameraParameter<long> HdrAcquisitionTimeNs { get; }
		public ICameraParameter<int> HdrNumberFrames { get; }
		public ICameraParameter<string> HdrOutputRenderType { get; }
		public ICameraParameter<double> HdrExposureRangeIncrease { get; }
		public ICameraParameter<int, Discrete<int, string>> HotPixelCorrection { get; }
		public ICameraParameter<bool> HwGainBoostIsEnabled { get; }
		public ICameraParameter<double, Discrete<double>> HwGainDecibel { get; }
		public ICameraParameter<double, Discrete<double>> HwGainFactor { get; }
		public ICameraParameter<int, Range<int>> HwGainIndexed { get; }
		public ICameraParameter<int, Discrete<int>> HwGainIso { get; }
		public ICameraParameter<ImageStylePreset, Discrete<ImageStylePreset>> ImageStylePreset { get; }
		public ICameraParameter<int, Range<int>> LiveAveragingFrames { get; }
		public ICameraParameter<bool> LiveAveragingIsEnabled { get; }
		public ICameraParameter<LiveHdrAdjust> LiveHdrAdjust { get; }
		public ICameraParameter<LiveHdrAutoAdjust> LiveHdrAutoAdjust { get; }
		public ICameraParameter<int, Range<int>> LiveHdrBrightness { get; }
		public ICameraParameter<int, Range<int>> LiveHdrContrast { get; }
		public ICameraParameter<LiveHdrQuality> LiveHdrQuality { get; }
		public ICameraParameter<int, Range<int>> LiveHdrSaturation { get; }
		public ICameraParameter<int, Range<int>> LiveHdrTexture { get; }
		public ICameraParameter<int, Discrete<int, CameraModeInfo>> LiveMode { get; }
		public ICameraParameter<string> Notes { get; }
		public ICameraParameter<bool> PhotoBleachingPreventionIsEnabled { get; }
		public ICameraParameter<double, Discrete<double, string>> PixelClock { get; }
		public ICommandLogic<object> PreviewHdrLogic { get; }
		public ICameraParameter<bool> PrimeDespeckleIsEnabled { get; }
		public ICameraParameter<bool> PrimeEnhanceIsEnabled { get; }
		/// <summary>
		/// The same replayed stream all parameters read from, exposed without any selection.
		/// </summary>
		public IObservable<ICameraParameterSet> RawCameraParameterSets => _cameraParameterSets;
		public ICommandLogic<object> RecalculateLiveHdrLogic { get; }
		public ICameraParameter<double, SteppedRange<double>> Saturation { get; }
		public ICameraParameter<double, SteppedRange<double>> Sharpness { get; }
		public ICameraParameter<int, Range<int>> SnapAveragingFrames { get; }
		public ICameraParameter<bool> SnapAveragingIsEnabled { get; }
		public ICameraParameter<int, Discrete<int, CameraModeInfo>> SnapMode { get; }
		public ICameraParameter<Int32Rect> SubArray { get; }
		public ICameraParameter<bool> SubArrayIsEnabled { get; }
		public ICameraParameter<bool> SubArrayApplyToLiveIsEnabled { get; }
		public ICameraParameter<int, Range<int>> SyncShutterFrameRate { get; }
		public ICameraParameter<bool> SyncShutterIsEnabled { get; }
		public ICameraParameter<ToneMapping, Discrete<ToneMapping>> ToneMapping { get; }
		public ICameraParameter<bool> UseSnapModeInfoForLiveMode { get; }
		public ICameraParameter<WiderNoiseReduction> WiderNoiseReduction { get; }
		public ICameraParameter<int, Range<int>> WiderStrength { get; }
		/// <summary>
		/// Assigned only from the manager subscription; read by every parameter's camera delegate
		/// and by the command lambdas through _camera.
		/// </summary>
		private ICamera Camera
		{
			get => _camera;
			set
			{
				// Reporting the same camera again keeps the existing subscriptions rather than
				// adding a second forwarding subscription.
				if (value == _camera)
				{
					return;
				}
				// Clear disposes the old camera's forwarding and command connection before the
				// field changes, so the previous camera's sets stop reaching the shared stream.
				_cameraSubscriptions.Clear();
				_camera = value;
				// With no camera nothing is subscribed, and parameter setters report the missing
				// camera through the error router.
				if (_camera == null)
				{
					return;
				}
				// Each set from the new camera goes into the shared subject and from there to
				// every parameter's streams.
				_cameraSubscriptions.Add(_camera.ParameterSets.Subscribe(OnCameraParameterSet));
				_cameraSubscriptions.Add(_centerAutoExposureRegionLogic.ConnectTo(_camera.CenterAutoExposureRegionLogic));
			}
		}

		/// <summary>
		/// Sole entry point through which camera sets reach the shared stream.
		/// </summary>
		private void OnCameraParameterSet(ICameraParameterSet set) => _cameraParameterSets.OnNext(set);
	}
}
