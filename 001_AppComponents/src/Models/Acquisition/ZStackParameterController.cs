/*
 * Drives z-stack settings through the complex acquisition parameter controller in two modes:
 * TopAndBottom, backed by an absolute z-stack controller, and Range, backed by a relative one.
 * Every ParameterDefinitions emission calls SetMode with the mode matching CurrentZStackType; on a
 * change SetMode fetches the matching controller and pushes a new combined state stream into
 * _states, and States switches over to it. Building each state caches the latest drive and mode
 * definitions in fields that the private getters read, and the setters compare against those
 * getters before forwarding to the controller of the current mode. Getters for slices, step size,
 * modes, EFI and optimal step size throw until the current mode's definitions have been cached.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Windows;
using Galsafen.Acquisition;
using Xv.Device;

namespace AppComponents.Models.Acquisition
{
    /// <summary>Provides a <see cref="IZStackParameterController"/>.</summary>
	public sealed class ZStackParameterController : IDisposable, IZStackParameterController
	{
		private readonly IComplexAcquisitionParameterController _complexAcquisitionController;
		/// <summary>
		/// Latest definitions captured by CreateZStackControllerState; each stays null until the
		/// first state of its kind is built and is kept, not cleared, when the mode changes.
		/// </summary>
		private IZStackParameterDefinitionsZDriveState? _zStackParameterDefinitionsZDriveState;
		private IZStackParameterDefinitionsAbsolute? _zStackParameterDefinitionsAbsolute;
		private IZStackParameterDefinitionsRelative? _zStackParameterDefinitionsRelative;
		private readonly IDisposable _complexAcquisitionControllerSubscription;
		/// <summary>
		/// Holds only the newest state stream, so a subscriber arriving late still gets the active
		/// one.
		/// </summary>
		private readonly ReplaySubject<IObservable<ZStackControllerState>> _states = new ReplaySubject<IObservable<ZStackControllerState>>(1);

		/// <summary>Initializes a new instance of the <see cref="ZStackParameterController"/> class.</summary>
		public ZStackParameterController(IAcquisitionProcessManager processManager, IObservable<IZStage> zStages)
		{
			var controller = processManager?.GetComplexAcquisitionParameterController();
			if (controller is null)
			{
				throw new ArgumentException("ComplexAcquisitionController is null", nameof(processManager));
			}

			_complexAcquisitionController = controller;

			// relay the states of the active parameter controller whenever the source observable changes
			States = _states
				.Switch()
				.Replay(1)
				.AutoConnect();

			// Emits only after both a stage and a height-map flag have arrived; ZPie counts as
			// motorized, ZZeiss as encoded, and a null stage as neither. Repeated identical
			// availability states are dropped.
			ZStackStageAvailabilities = zStages
				.CombineLatest(States
						.Select(s => s.IsHeightMapAvailable)
						.DistinctUntilChanged(),
					(stage, isHeightMapAvailable) => new ZStackAvailabilityState(
						isMotorizedZStageAvailable: stage?.DriveType == DriveType.ZPie,
						isEncodedZStageAvailable: stage?.DriveType == DriveType.ZZeiss,
						isHeightMapAvailable: isHeightMapAvailable))
				.DistinctUntilChanged();

			// check active parameter controller, set initial state and notify about changes
			_complexAcquisitionControllerSubscription = _complexAcquisitionController.ParameterDefinitions
				.Subscribe(s => SetMode(s.CurrentZStackType == ZStackControllerType.Absolute
					? ZStackMode.TopAndBottom
					: ZStackMode.Range));
		}

		/// <summary>
		/// After this SetMode must not run again, because pushing into the disposed subject throws
		/// ObjectDisposedException.
		/// </summary>
		public void Dispose()
		{
			_states.Dispose();
			_complexAcquisitionControllerSubscription.Dispose();
		}

		#region ViewModel data sources

        /// <inheritdoc />
        public IObservable<ZStackControllerState> States { get; }

        /// <inheritdoc />
        public IObservable<ZStackAvailabilityState> ZStackStageAvailabilities { get; }

        /// <inheritdoc />
        public double CurrentPosition =>
            (_zStackParameterDefinitionsZDriveState ?? throw new InvalidOperationException("z-stack parameter CurrentPosition not available"))
            .CurPosition.Value;

        #endregion

        #region Public interface

        /// <inheritdoc />
        public void SetMode(ZStackMode value)
		{
			// The first call always proceeds because ParameterController is still null, even if
			// the requested mode equals the default mode.
			if (CurrentZStackMode == value && ParameterController is not null)
			{
				return;
			}

			// TopAndBottom asks for the absolute controller; any other mode asks for the relative
			// one.
			ParameterController = _complexAcquisitionController.GetZStackParameterController(
				value == ZStackMode.TopAndBottom
					? ZStackControllerType.Absolute
					: ZStackControllerType.Relative);
			// Set before the stream is built so that the getters and the mode-specific controller
			// properties already follow the new mode.
			CurrentZStackMode = value;

			// update state observable
			IObservable<ZStackControllerState>? state = null;
			
			switch (value)
			{
				case ZStackMode.TopAndBottom:
				{
					if (ParameterController is not IZStackParameterControllerAbsolute controller)
					{
						throw new InvalidOperationException("Wrong ZStack controller type, expected absolute");
					}

					// The selector runs on every drive or definition change and updates the cached
					// fields at once, while Sample passes on at most the newest state per 200 ms,
					// so the cache can be newer than the last emitted state; an exception from a
					// getter inside the selector ends this stream with OnError.
					state = ParameterController.ParameterDefinitionsZDriveState.CombineLatest(
							controller.ParameterDefinitions,
							(drive, absolute) => CreateZStackControllerState(drive, absolute, null))
						.DistinctUntilChanged()
						.Sample(TimeSpan.FromMilliseconds(200))
						.ObserveOnDispatcher();
					break;
				}
				case ZStackMode.Range:
				{
					if (ParameterController is not IZStackParameterControllerRelative controller)
					{
						throw new InvalidOperationException("Wrong ZStack controller type, expected relative");
					}

					// Same pipeline as the absolute case, with the relative definitions passed as
					// the third argument.
					state = ParameterController.ParameterDefinitionsZDriveState.CombineLatest(
							controller.ParameterDefinitions,
							(drive, relative) => CreateZStackControllerState(drive, null, relative))
						.DistinctUntilChanged()
						.Sample(TimeSpan.FromMilliseconds(200))
						.ObserveOnDispatcher();
					break;
				}
			}

			// Switch drops the previous mode's stream and follows this one.
			_states.OnNext(state);
		}

		/// <summary>
		/// Caches the drive state every time and a mode's definitions only when supplied, then
		/// reads every getter; in Range, for example, Top and Bottom come out with null value and
		/// limits while Towards and Away carry the relative values.
		/// </summary>
		private ZStackControllerState CreateZStackControllerState(
			IZStackParameterDefinitionsZDriveState driveState, IZStackParameterDefinitionsAbsolute? absolute,
			IZStackParameterDefinitionsRelative? relative)
		{
			// Written first because CurrentPosition and IsLocked throw while it is null.
			_zStackParameterDefinitionsZDriveState = driveState;

			if (absolute is not null)
			{
				_zStackParameterDefinitionsAbsolute = absolute;
			}
			if (relative is not null)
			{
				_zStackParameterDefinitionsRelative = relative;
			}

			return new ZStackControllerState(
				Away,
				CurrentPosition,
				IsHeightMapEnabled,
				IsLocked,
				OptimalStepSize,
				CurrentZStackMode,
				StepSizeMode,
				LockingMode,
				Range,
				Slices,
				StepSize,
				Top,
				Bottom,
				Towards,
				Efi);
		}

        /// <inheritdoc />
        public void MoveStageToZPosition(double position)
		{
			// At most the active mode's property is non-null, so at most one controller receives
			// the move.
			if (CurrentZStackMode == ZStackMode.TopAndBottom)
			{
				ParameterControllerAbsolute?.MoveStageToZPosition(position);
			}
			else
			{
				ParameterControllerRelative?.MoveStageToZPosition(position);
			}
		}

        /// <inheritdoc />
        public void SetEfi(bool enable, bool global)
		{
			// Both calls are made, but the property of the inactive mode yields null, so only the
			// active mode's controller actually receives SetEFI, just as in the non-global branch.
			if (global)
			{
				ParameterControllerAbsolute?.SetEFI(enable);
				ParameterControllerRelative?.SetEFI(enable);
			}
			else
			{
				if (CurrentZStackMode == ZStackMode.TopAndBottom)
				{
					ParameterControllerAbsolute?.SetEFI(enable);
				}
				else
				{
					ParameterControllerRelative?.SetEFI(enable);
				}
			}
		}

        /// <inheritdoc />
        public void SetRange(double range)
		{
			// Outside Range the cached Value is null, the comparison fails and
			// ParameterControllerRelative is null, so nothing is sent.
			if (Range!.Value == range)
			{
				return;
			}

			ParameterControllerRelative?.SetRange(range);
		}

        /// <inheritdoc />
        public void SetSlices(int slices)
		{
			// Slices throws InvalidOperationException while the current mode's definitions are not
			// cached yet, so this can throw before the first state of that mode.
			if (Slices.Value == slices)
			{
				return;
			}

			if (CurrentZStackMode == ZStackMode.TopAndBottom)
			{
				ParameterControllerAbsolute?.SetLayers(slices);
			}
			else
			{
				ParameterControllerRelative?.SetLayers(slices);
			}
		}

        /// <inheritdoc />
        public void SetStepSize(double stepSize)
		{
			// StepSize throws the same way as Slices when definitions are missing.
			if (StepSize.Value == stepSize)
			{
				return;
			}

			if (CurrentZStackMode == ZStackMode.TopAndBottom)
			{
				ParameterControllerAbsolute?.SetStepping(stepSize);
			}
			else
			{
				ParameterControllerRelative?.SetStepping(stepSize);
			}
		}

        /// <inheritdoc />
        public void SetStepSizeMode(StepSizeMode stepSizeMode)
		{
			// Compared against the cached mode, which also throws when definitions are missing.
			if (StepSizeMode == stepSizeMode)
			{
				return;
			}

			// Fine and Fast map across; any other value becomes Manual.
			var mode = ZStackStepSizeMode.Manual;
			if (stepSizeMode == StepSizeMode.Fine)
			{
				mode = ZStackStepSizeMode.Fine;
			}
			if (stepSizeMode == StepSizeMode.Fast)
			{
				mode = ZStackStepSizeMode.Fast;
			}

			if (CurrentZStackMode == ZStackMode.TopAndBottom)
			{
				ParameterControllerAbsolute?.SetStepSizeMode(mode);
			}
			else
			{
				ParameterControllerRelative?.SetStepSizeMode(mode);
			}
		}

        /// <inheritdoc />
        public void SetLockingMode(LockingMode lockingMode)
		{
			if (LockingMode == lockingMode)
			{
				return;
			}

			// KeepNothing is the fallback for any value not matched below.
			var mode = ZStackLockingMode.KeepNothing;
			if (lockingMode == LockingMode.KeepLayers)
			{
				mode = ZStackLockingMode.KeepLayers;
			}

			if (lockingMode == LockingMode.KeepStep)
			{
				mode = ZStackLockingMode.KeepStep;
			}

			if (lockingMode == LockingMode.KeepLayersAndStep)
			{
				mode = ZStackLockingMode.KeepLayersAndStep;
			}

			if (CurrentZStackMode == ZStackMode.TopAndBottom)
			{
				ParameterControllerAbsolute?.SetLockingMode(mode);
			}
			else
			{
				ParameterControllerRelative?.SetLockingMode(mode);
			}
		}

        /// <inheritdoc />
        public void SetTop(double top)
		{
			// Top reads the absolute Start parameter and is forwarded to SetStart; outside
			// TopAndBottom it is null and nothing is sent.
			if (Top!.Value == top)
			{
				return;
			}

			ParameterControllerAbsolute?.SetStart(top);
		}

        /// <inheritdoc />
        public void SetBottom(double bottom)
		{
			// Bottom pairs with the absolute End parameter via SetEnd.
			if (Bottom!.Value == bottom)
			{
				return;
			}

			ParameterControllerAbsolute?.SetEnd(bottom);
		}

        /// <inheritdoc />
        public void SetTowards(double towards)
		{
			// Towards is null outside Range, so the comparison fails and the null relative
			// controller skips the call.
			if (Towards == towards)
			{
				return;
			}

			ParameterControllerRelative?.SetTowards(towards);
		}

        /// <inheritdoc />
        public void SetAway(double away)
		{
			if (Away == away)
			{
				return;
			}

			ParameterControllerRelative?.SetAway(away);
		}

		#endregion

		#region Properties

        /// <summary>
        /// Parameter Controller interface providing methods to control z-stack settings
        /// </summary>
        private Galsafen.Acquisition.IZStackParameterController? ParameterController { get; set; }

		/// <summary>
		/// Holds the enum's default value until SetMode has run.
		/// </summary>
		private ZStackMode CurrentZStackMode { get; set; }

		/// <summary>
		/// Null in any mode but TopAndBottom; in TopAndBottom it throws InvalidOperationException
		/// when ParameterController is null or not absolute.
		/// </summary>
		private IZStackParameterControllerAbsolute? ParameterControllerAbsolute =>
			CurrentZStackMode == ZStackMode.TopAndBottom
				? ParameterController as IZStackParameterControllerAbsolute ?? throw new InvalidOperationException()
				: null;

		private IZStackParameterControllerRelative? ParameterControllerRelative =>
			CurrentZStackMode == ZStackMode.Range
				? ParameterController as IZStackParameterControllerRelative ?? throw new InvalidOperationException()
				: null;

		/// <summary>
		/// False when the current mode's definitions are not cached; any mode other than
		/// TopAndBottom reads the relative definitions.
		/// </summary>
		private bool IsHeightMapEnabled
		{
			get
			{
				if (CurrentZStackMode == ZStackMode.TopAndBottom)
				{
					var state = _zStackParameterDefinitionsAbsolute;
					if (state is null)
					{
						return false;
					}

					return state.HeightMapEnabledEFI.Value;
				}
				else
				{
					var state = _zStackParameterDefinitionsRelative;
					if (state is null)
					{
						return false;
					}

					return state.HeightMapEnabledEFI.Value;
				}
			}
		}

		private bool IsLocked =>
			(_zStackParameterDefinitionsZDriveState ?? throw new InvalidOperationException("z-stack parameter IsLocked not available"))
			.IsLocked.Value;

		/// <summary>
		/// Throws when the current mode's definitions are not cached, and for a mode that is
		/// neither TopAndBottom nor Range.
		/// </summary>
		private double OptimalStepSize
		{
			get
			{
				switch (CurrentZStackMode)
				{
					case ZStackMode.TopAndBottom:
					{
						var state = _zStackParameterDefinitionsAbsolute;
						if (state is null)
						{
							throw new InvalidOperationException("z-stack parameter OptimalStepSize not available");
						}

						return state.RecommendedStepSize.Value;
					}
					case ZStackMode.Range:
					{
						var state = _zStackParameterDefinitionsRelative;
						if (state is null)
						{
							throw new InvalidOperationException("z-stack parameter OptimalStepSize not available");
						}

						return state.RecommendedStepSize.Value;
					}
				}

				throw new InvalidOperationException("z-stack parameter OptimalStepSize not available");
			}
		}

		/// <summary>
		/// Copies the layer count with its definition's limits; a mode without cached definitions
		/// throws, and any mode other than TopAndBottom is named Range in the message.
		/// </summary>
		private AcquisitionParameter<int> Slices
		{
			get
			{
				ILayersParameterType layers;
				string mode;
				if (CurrentZStackMode == ZStackMode.TopAndBottom && _zStackParameterDefinitionsAbsolute is not null)
				{
					layers = _zStackParameterDefinitionsAbsolute.Layers;
				}
				else if (CurrentZStackMode == ZStackMode.Range && _zStackParameterDefinitionsRelative is not null)
				{
					layers = _zStackParameterDefinitionsRelative.Layers;
				}
				else
				{
					mode = CurrentZStackMode == ZStackMode.TopAndBottom ? "Top and Bottom" : "Range";
					throw new InvalidOperationException($"Could not get slices for {mode} mode");
				}

				return new AcquisitionParameter<int>
				{
					Value = layers.Value,
					Minimum = layers.Definition.Minimum,
					Maximum = layers.Definition.Maximum
				};
			}
		}

		/// <summary>
		/// Same selection and throwing rule as Slices, applied to the stepping parameter.
		/// </summary>
		private AcquisitionParameter<double> StepSize
		{
			get
			{
				IMicroMeterRangeParameterType stepping;
				string mode;
				if (CurrentZStackMode == ZStackMode.TopAndBottom && _zStackParameterDefinitionsAbsolute is not null)
				{
					stepping = _zStackParameterDefinitionsAbsolute.Stepping;
				}
				else if (CurrentZStackMode == ZStackMode.Range && _zStackParameterDefinitionsRelative is not null)
				{
					stepping = _zStackParameterDefinitionsRelative.Stepping;
				}
				else
				{
					mode = CurrentZStackMode == ZStackMode.TopAndBottom ? "Top and Bottom" : "Range";
					throw new InvalidOperationException($"Could not get step size for {mode} mode");
				}

				return new AcquisitionParameter<double>
				{
					Value = stepping.Value,
					Minimum = stepping.Definition.Minimum,
					Maximum = stepping.Definition.Maximum
				};
			}
		}

		private StepSizeMode StepSizeMode
		{
			get
			{
				ZStackStepSizeMode stepSizeMode;
				string mode;
				if (CurrentZStackMode == ZStackMode.TopAndBottom && _zStackParameterDefinitionsAbsolute is not null)
				{
					stepSizeMode = _zStackParameterDefinitionsAbsolute.StepSizeMode;
				}
				else if (CurrentZStackMode == ZStackMode.Range && _zStackParameterDefinitionsRelative is not null)
				{
					stepSizeMode = _zStackParameterDefinitionsRelative.StepSizeMode;
				}
				else
				{
					mode = CurrentZStackMode == ZStackMode.TopAndBottom ? "Top and Bottom" : "Range";
					throw new InvalidOperationException($"Could not get slices for {mode} mode");
				}

				// Unrecognized step-size modes map to Manual.
				switch (stepSizeMode)
				{
					case ZStackStepSizeMode.Fine:
						return StepSizeMode.Fine;
					case ZStackStepSizeMode.Fast:
						return StepSizeMode.Fast;
					case ZStackStepSizeMode.Manual:
					default:
						return StepSizeMode.Manual;
				}

			}
		}

		private LockingMode LockingMode
		{
			get
			{
				ZStackLockingMode lockingMode;
				string mode;
				if (CurrentZStackMode == ZStackMode.TopAndBottom && _zStackParameterDefinitionsAbsolute is not null)
				{
					lockingMode = _zStackParameterDefinitionsAbsolute.LockingMode;
				}
				else if (CurrentZStackMode == ZStackMode.Range && _zStackParameterDefinitionsRelative is not null)
				{
					lockingMode = _zStackParameterDefinitionsRelative.LockingMode;
				}
				else
				{
					mode = CurrentZStackMode == ZStackMode.TopAndBottom ? "Top and Bottom" : "Range";
					throw new InvalidOperationException($"Could not get locking mode for {mode} mode");
				}

				// Unrecognized locking modes map to KeepNothing.
				switch (lockingMode)
				{
					case ZStackLockingMode.KeepNothing:
						return LockingMode.KeepNothing;
					case ZStackLockingMode.KeepLayers:
						return LockingMode.KeepLayers;
					case ZStackLockingMode.KeepStep:
						return LockingMode.KeepStep;
					case ZStackLockingMode.KeepLayersAndStep:
						return LockingMode.KeepLayersAndStep;
					default:
						return LockingMode.KeepNothing;
				}
			}
		}

		/// <summary>
		/// Never throws: outside TopAndBottom or before absolute definitions are cached, value and
		/// limits are all null.
		/// </summary>
		private AcquisitionParameter<double?> Top
		{
			get
			{
				var top = CurrentZStackMode == ZStackMode.TopAndBottom ? _zStackParameterDefinitionsAbsolute?.Start : null;
				return new AcquisitionParameter<double?>
				{
					Minimum = top?.Definition.Minimum,
					Maximum = top?.Definition.Maximum,
					Value = top?.Value
				};
			}
		}

		private AcquisitionParameter<double?> Bottom
		{
			get
			{
				var bottom = CurrentZStackMode == ZStackMode.TopAndBottom ? _zStackParameterDefinitionsAbsolute?.End : null;
				return new AcquisitionParameter<double?>
				{
					Minimum = bottom?.Definition.Minimum,
					Maximum = bottom?.Definition.Maximum,
					Value = bottom?.Value
				};
			}
		}

		/// <summary>
		/// Filled only in Range mode from the relative Range parameter; otherwise value and limits
		/// are null.
		/// </summary>
		private AcquisitionParameter<double?> Range
		{
			get
			{
				var range = CurrentZStackMode == ZStackMode.Range ? _zStackParameterDefinitionsRelative?.Range : null;
                return new AcquisitionParameter<double?>
                {
                    Minimum = range?.Definition.Minimum,
                    Maximum = range?.Definition.Maximum,
                    Value = range?.Value
                };
            }
		}

		/// <summary>
		/// Null outside Range or before relative definitions are cached; Away below follows the
		/// same rule.
		/// </summary>
		private double? Towards => CurrentZStackMode == ZStackMode.Range ? _zStackParameterDefinitionsRelative?.Towards.Value : null;

		private double? Away => CurrentZStackMode == ZStackMode.Range ? _zStackParameterDefinitionsRelative?.Away.Value : null;

		/// <summary>
		/// Throws when the current mode's definitions are not cached.
		/// </summary>
		private bool Efi
		{
			get
			{
				if (CurrentZStackMode == ZStackMode.TopAndBottom && _zStackParameterDefinitionsAbsolute is not null)
				{
					return _zStackParameterDefinitionsAbsolute.Efi.Value;
				}
				if (CurrentZStackMode == ZStackMode.Range && _zStackParameterDefinitionsRelative is not null)
				{
					return _zStackParameterDefinitionsRelative.Efi.Value;
				}

				var mode = CurrentZStackMode == ZStackMode.TopAndBottom ? "Top and Bottom" : "Range";
				throw new InvalidOperationException($"Could not get Efi for {mode} mode");
			}
		}

		#endregion
	}
}
