/*
 * Wraps an ICamera so that every camera command returning a Task is handed to the shared
 * ErrorRouter through PushTask, and the caller gets back whatever PushTask returns. The state and
 * parameter streams and the camera id are read straight from the backend. The one nested command
 * handler is obtained from the DecoratorMapper, so commands run through it also reach the router.
 * The mapper and router are injected and shared with the other decorators in this namespace, which
 * lets one error path serve all wrapped devices.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Galsafen.Acquisition;

namespace AppComponents.Error.Decorators {
	internal class CameraDecorator: ICamera {
		private readonly ICamera _backend;
		private readonly DecoratorMapper _mapper;
		private readonly ErrorRouter _errorRouter;

		/// <summary>
		/// A null argument throws ArgumentNullException, so later members can use all three fields
		/// without checking them.
		/// </summary>
		public CameraDecorator(ICamera backend, DecoratorMapper mapper, ErrorRouter errorRouter) {
			_backend = backend ?? throw new ArgumentNullException(nameof(backend));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
			_errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
		}

		#region ICamera Members

		/// <summary>
		/// The observable is returned as is, not mapped, so subscribers receive the backend's own
		/// parameter-set objects and subscribe to the backend's stream directly.
		/// </summary>
		public IObservable<ICameraParameterSet> ParameterSets {
			get {
				return _backend.ParameterSets;
			}
		}

		/// <summary>
		/// Unlike CameraManagerDecorator.States, this stream is not projected, so nothing emitted
		/// here is wrapped in a decorator.
		/// </summary>
		public IObservable<ICameraState> States {
			get {
				return _backend.States;
			}
		}

		#region Commands
		/// <summary>
		/// This is read from the backend on every access and not stored, so it always matches the
		/// current backend value.
		/// </summary>
		public int CameraID {
			get {
				return _backend.CameraID;
			}
		}

		/// <summary>
		/// On each access the mapper is asked for an XvCommandHandlerDecorator around the backend's
		/// current handler. Because that decorator sends HandleAsync through the router, commands
		/// executed via this property follow the same error path as the camera's own setters.
		/// </summary>
		public Xv.Commands.IXvCommandHandler CenterAutoExposureRegionLogic {
			get {
				return _mapper.GetDecorator<Xv.Commands.IXvCommandHandler, XvCommandHandlerDecorator>(_backend.CenterAutoExposureRegionLogic);
			}
		}

		/// <summary>
		/// The backend method runs while the argument for PushTask is evaluated. As a result, any
		/// exception the backend throws synchronously, before it has a task to return, reaches the
		/// caller directly and never reaches the router. Only the returned task is handed on.
		/// </summary>
		public Task DetermineHdrExposureRangeAsync(bool automatic) {
			return _errorRouter.PushTask(_backend.DetermineHdrExposureRangeAsync(automatic));
		}

		/// <summary>
		///  Diese Funktion erstellt die von den Voreinstellungen abweichende Voreinstellung des Benutzers
		/// </summary>
		public Task DefineUserImageStylePreset() {
			// The backend is called before PushTask, as in every other setter in this class.
			return _errorRouter.PushTask(_backend.DefineUserImageStylePreset());
		}

		public Task PreviewHdrAsync() {
			return _errorRouter.PushTask(_backend.PreviewHdrAsync());
		}

		public Task RecalculateLiveHdr() {
			return _errorRouter.PushTask(_backend.RecalculateLiveHdr());
		}

		/// <summary>
		/// The id is passed on without a range or existence check; any validation happens in the
		/// backend.
		/// </summary>
		public Task SetAspectRatioMode(int aspectRatioId) {
			return _errorRouter.PushTask(_backend.SetAspectRatioMode(aspectRatioId));
		}

		public Task SetAutoExposureRegionSize(int exposureRegionSize) {
			return _errorRouter.PushTask(_backend.SetAutoExposureRegionSize(exposureRegionSize));
		}

		public Task SetAutoExposureSlowDownIsEnabled(bool isEnabled) {
			return _errorRouter.PushTask(_backend.SetAutoExposureSlowDownIsEnabled(isEnabled));
		}

		public Task SetAutoExposureTargetValue(int targetValue) {
			return _errorRouter.PushTask(_backend.SetAutoExposureTargetValue(targetValue));
		}

		public Task SetBrightness(double brightness) {
			return _errorRouter.PushTask(_backend.SetBrightness(brightness));
		}

		public Task SetColorMode(ColorModeValue colorMode) {
			return _errorRouter.PushTask(_backend.SetColorMode(colorMode));
		}

		public Task SetContrast(double contrast) {
			return _errorRouter.PushTask(_backend.SetContrast(contrast));
		}

		public Task SetDeblurIsEnabled(bool isEnabled) {
			return _errorRouter.PushTask(_backend.SetDeblurIsEnabled(isEnabled));
		}

		/// <summary>
		/// The long value is passed on unconverted, so the caller has to supply it in the unit the
		/// backend expects.
		/// </summary>
		public Task SetExposureTime(long nanoseconds) {
			return _errorRouter.PushTask(_backend.SetExposureTime(nanoseconds));
		}

		public Task SetExposureTimeCompensation(int exposureTimeCompensation) {
			return _errorRouter.PushTask(_backend.SetExposureTimeCompensation(exposureTimeCompensation));
		}

		public Task SetExposureTimeIsAutomatic(bool isAutomatic) {
			return _errorRouter.PushTask(_backend.SetExposureTimeIsAutomatic(isAutomatic));
		}

		public Task SetExposureTimeIsLocked(bool isLocked) {
			return _errorRouter.PushTask(_backend.SetExposureTimeIsLocked(isLocked));
		}

		/// <summary>
		/// This uses the same long unit as SetExposureTime and is forwarded without comparing it to
		/// the current exposure time.
		/// </summary>
		public Task SetExposureTimeMaxAutomatic(long nanoseconds) {
			return _errorRouter.PushTask(_backend.SetExposureTimeMaxAutomatic(nanoseconds));
		}

		public Task SetGain(double gain) {
			return _errorRouter.PushTask(_backend.SetGain(gain));
		}

		public Task SetGamma(double gamma) {
			return _errorRouter.PushTask(_backend.SetGamma(gamma));
		}

		public Task SetHotPixelCorrection(int hotPixelCorrection) {
			return _errorRouter.PushTask(_backend.SetHotPixelCorrection(hotPixelCorrection));
		}

		public Task SetHwGainBoostIsEnabled(bool isEnabled) {
			return _errorRouter.PushTask(_backend.SetHwGainBoostIsEnabled(isEnabled));
		}

		/// <summary>
		/// The decibel, factor, indexed and ISO gain setters each forward on their own. The
		/// decorator does not convert between them or keep them consistent.
		/// </summary>
		public Task SetHwGainDecibel(double gainDecibel) {
			return _errorRouter.PushTask(_backend.SetHwGainDecibel(gainDecibel));
		}

		public Task SetHwGainFactor(double gainFactor) {
			return _errorRouter.PushTask(_backend.SetHwGainFactor(gainFactor));
		}

		public Task SetHwGainIndexed(int gainIndex) {
			return _errorRouter.PushTask(_backend.SetHwGainIndexed(gainIndex));
		}

		public Task SetHwGainIso(int gainISO) {
			return _errorRouter.PushTask(_backend.SetHwGainIso(gainISO));
		}

		public Task SetImageStylePreset(ImageStylePreset preset) {
			return _errorRouter.PushTask(_backend.SetImageStylePreset(preset));
		}

		public Task SetLiveAveragingFrames(int frameCount) {
			return _errorRouter.PushTask(_backend.SetLiveAveragingFrames(frameCount));
		}

		public Task SetLiveAveragingIsEnabled(bool isEnabled) {
			return _errorRouter.PushTask(_backend.SetLiveAveragingIsEnabled(isEnabled));
		}

		public Task SetLiveHdrAdjust(LiveHdrAdjust adjustMode) {
			return _errorRouter.PushTask(_backend.SetLiveHdrAdjust(adjustMode));
		}

		public Task SetLiveHdrAutoAdjust(LiveHdrAutoAdjust autoAdjustMode) {
			return _errorRouter.PushTask(_backend.SetLiveHdrAutoAdjust(autoAdjustMode));
		}

		public Task SetLiveHdrBrightness(int brightness) {
			return _errorRouter.PushTask(_backend.SetLiveHdrBrightness(brightness));
		}

		public Task SetLiveHdrContrast(int contrast) {
			return _errorRouter.PushTask(_backend.SetLiveHdrContrast(contrast));
		}

		public Task SetLiveHdrQuality(LiveHdrQuality quality) {
			return _errorRouter.PushTask(_backend.SetLiveHdrQuality(quality));
		}

		public Task SetLiveHdrSaturation(int saturation) {
			return _errorRouter.PushTask(_backend.SetLiveHdrSaturation(saturation));
		}

		public Task SetLiveHdrTexture(int texture) {
			return _errorRouter.PushTask(_backend.SetLiveHdrTexture(texture));
		}

		public Task SetLiveMode(int liveModeId) {
			return _errorRouter.PushTask(_backend.SetLiveMode(liveModeId));
		}

		/// <summary>
		/// The string is forwarded as given, null included, with no trimming or length check here.
		/// </summary>
		public Task SetNotes(string notes) {
			return _errorRouter.PushTask(_backend.SetNotes(notes));
		}

		public Task SetPhotoBleachingPreventionIsEnabled(bool isEnabled) {
			return _errorRouter.PushTask(_backend.SetPhotoBleachingPreventionIsEnabled(isEnabled));
		}

		public Task SetPixelClock(double pixelclock) {
			return _errorRouter.PushTask(_backend.SetPixelClock(pixelclock));
		}

		public Task SetPrimeDespeckleIsEnabled(bool isEnabled) {
			return _errorRouter.PushTask(_backend.SetPrimeDespeckleIsEnabled(isEnabled));
		}

		public Task SetPrimeEnhanceIsEnabled(bool isEnabled) {
			return _errorRouter.PushTask(_backend.SetPrimeEnhanceIsEnabled(isEnabled));
		}

		public Task SetSaturation(double saturation) {
			return _errorRouter.PushTask(_backend.SetSaturation(saturation));
		}

		public Task SetSharpness(double sharpness) {
			return _errorRouter.PushTask(_backend.SetSharpness(sharpness));
		}

		public Task SetSnapAveragingFrames(int frameCount) {
			return _errorRouter.PushTask(_backend.SetSnapAveragingFrames(frameCount));
		}

		public Task SetSnapAveragingIsEnabled(bool isEnabled) {
			return _errorRouter.PushTask(_backend.SetSnapAveragingIsEnabled(isEnabled));
		}

		/// <summary>
		/// Int32Rect is a value type, so the backend receives a copy of the rectangle. An empty or
		/// out-of-bounds rectangle is not rejected here.
		/// </summary>
		public Task SetSubArray(System.Windows.Int32Rect rect) {
			return _errorRouter.PushTask(_backend.SetSubArray(rect));
		}

		public Task SetSubArrayApplyToLiveIsEnabled(bool isEnabled) {
			return _errorRouter.PushTask(_backend.SetSubArrayApplyToLiveIsEnabled(isEnabled));
		}

		public Task SetSubArrayIsEnabled(bool isEnabled) {
			return _errorRouter.PushTask(_backend.SetSubArrayIsEnabled(isEnabled));
		}

		public Task SetSnapMode(int snapModeId) {
			return _errorRouter.PushTask(_backend.SetSnapMode(snapModeId));
		}

		public Task SetToneMapping(ToneMapping toneMappingMode) {
			return _errorRouter.PushTask(_backend.SetToneMapping(toneMappingMode));
		}

		public Task SetUseSnapModeInfoForLiveMode(bool use) {
			return _errorRouter.PushTask(_backend.SetUseSnapModeInfoForLiveMode(use));
		}

		public Task SetWiderNoiseReduction(WiderNoiseReduction noiseReduction) {
			return _errorRouter.PushTask(_backend.SetWiderNoiseReduction(noiseReduction));
		}

		public Task SetWiderStrength(int strength) {
			return _errorRouter.PushTask(_backend.SetWiderStrength(strength));
		}

		/// <summary>
		/// The frame rate is forwarded unchecked, so zero or negative values reach the backend
		/// unchanged.
		/// </summary>
		public Task SetSyncShutterFrameRate(int framerate) {
			return _errorRouter.PushTask(_backend.SetSyncShutterFrameRate(framerate));
		}

		/// <summary>
		/// The enable flag and the frame rate are separate calls, each routed on its own. A caller
		/// that needs both must await them in the order the backend requires.
		/// </summary>
		public Task SetSyncShutterIsEnabled(bool isEnabled) {
			return _errorRouter.PushTask(_backend.SetSyncShutterIsEnabled(isEnabled));
		}
		#endregion
		#endregion
	}
}
