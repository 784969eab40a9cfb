/*
 * Value types that carry z-stack availability and controller state to subscribers, plus
 * ZStackAbility, which hands out a controller's availability stream or, without a controller, a
 * fixed all-false state.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using AppComponents.Util;
using Xv;
using Galsafen.Acquisition;

namespace AppComponents.Models.Acquisition
{
    /// <summary>
    /// Derives its flags from the stage kinds: automatic EFI 3D needs a motorized stage, instant
    /// EFI 3D accepts motorized or encoded, so an encoded-only stage gives instant true and
    /// automatic false; the height-map flag is passed through.
    /// </summary>
    public readonly struct ZStackAvailabilityState
    {
        public ZStackAvailabilityState(bool isMotorizedZStageAvailable, bool isEncodedZStageAvailable, bool isHeightMapAvailable)
        {
            IsAutomaticEfi3dAvailable = isMotorizedZStageAvailable;
            IsEfiHeightMapEnabled = isHeightMapAvailable;
            IsInstantEfi3DAvailable = isMotorizedZStageAvailable || isEncodedZStageAvailable;
            IsMotorizedStageAvailable = isMotorizedZStageAvailable;
            IsEncodedStageAvailable = isEncodedZStageAvailable;
        }

        public bool IsAutomaticEfi3dAvailable { get; }
        public bool IsEfiHeightMapEnabled { get; }
        public bool IsInstantEfi3DAvailable { get; }
        public bool IsMotorizedStageAvailable { get; }
        public bool IsEncodedStageAvailable { get; }
    }

    /// <summary>
    /// One snapshot of the z-stack controller; as built by ZStackParameterController, Away, Towards
    /// and the Top, Bottom and Range values are null when they do not belong to the snapshot's
    /// mode.
    /// </summary>
    public readonly struct ZStackControllerState
    {
        /// <summary>
        /// Callers pass arguments by position and several neighbours share a type, such as the
        /// double? and bool ones, so reordering parameters would silently swap values.
        /// </summary>
        public ZStackControllerState(
            double? away,
            double currentPosition,
            bool isHeightMapAvailable,
            bool isLocked,
            double optimalStepSize,
            ZStackMode mode,
            StepSizeMode stepSizeMode,
            LockingMode lockingMode,
            AcquisitionParameter<double?> range,
            AcquisitionParameter<int> slices,
            AcquisitionParameter<double> stepSize,
            AcquisitionParameter<double?> top,
            AcquisitionParameter<double?> bottom,
            double? towards,
            bool isEfi)
        {
            Away = away;
            CurrentPosition = currentPosition;
            IsHeightMapAvailable = isHeightMapAvailable;
            IsLocked = isLocked;
            Mode = mode;
            OptimalStepSize = optimalStepSize;
            Range = range;
            Slices = slices;
            StepSize = stepSize;
            StepSizeMode = stepSizeMode;
            LockingMode = lockingMode;
            Top = top;
            Bottom = bottom;
            Towards = towards;
            IsEfi = isEfi;
        }

        public double? Away { get; }
        public AcquisitionParameter<double?> Bottom { get; }
        public double CurrentPosition { get; }
        public bool IsHeightMapAvailable { get; }
        public bool IsLocked { get; }
        public ZStackMode Mode { get; }
        public double OptimalStepSize { get; }
        public AcquisitionParameter<double?> Range { get; }
        public AcquisitionParameter<int> Slices { get; }
        public AcquisitionParameter<double> StepSize { get; }
        public StepSizeMode StepSizeMode { get; }
        public LockingMode LockingMode { get; }
        public AcquisitionParameter<double?> Top { get; }
        public double? Towards { get; }
        public bool IsEfi { get; }
    }

    /// <summary>
    /// model itself is dereferenced without a null check; without a value, States emits one
    /// all-false state and completes.
    /// </summary>
    public sealed class ZStackAbility
    {
        public ZStackAbility(Util.IOptional<IZStackParameterController> model)
        {
            if (model.HasValue)
            {
                States = model.Value.ZStackStageAvailabilities;
            }
            else
            {
                States = Observable.Return(new ZStackAvailabilityState(isMotorizedZStageAvailable: false, isEncodedZStageAvailable: false, isHeightMapAvailable: false));
            }
        }

        /// <summary>
        /// A public field set only in the constructor.
        /// </summary>
        public IObservable<ZStackAvailabilityState> States;
    }
}
