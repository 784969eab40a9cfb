// Stand-in for the host application's acquisition process manager: the z-stack parameter controllers
// (absolute and relative) keep the parameters they are set, the manual MIA controller its auto-align.
using System;
using System.Reactive.Subjects;
using Galsafen.Acquisition;

namespace Host
{
	public sealed class ZStackDefinitions : IZStackParameterDefinitionsAbsolute, IZStackParameterDefinitionsRelative
	{
		public EFIParameterType Efi { get; set; }
		public IMicroMeterRangeParameterType Start { get; set; }
		public IMicroMeterRangeParameterType End { get; set; }
		public IMicroMeterRangeParameterType Towards { get; set; }
		public IMicroMeterRangeParameterType Range { get; set; }
		public IMicroMeterRangeParameterType Away { get; set; }
		public IMicroMeterRangeParameterType Stepping { get; set; }
		public IOptionalMicroMeterRangeParameterType RecommendedStepSize { get; set; }
		public ILayersParameterType Layers { get; set; }
		public ZStackStepSizeMode StepSizeMode { get; set; }
		public ZStackLockingMode LockingMode { get; set; }
		public EnabledParameterType HeightMapEnabledEFI { get; set; }
		public EnabledParameterType AutofocusActive { get; set; }

		internal ZStackDefinitions Copy() => (ZStackDefinitions)MemberwiseClone();
	}

	public sealed class ZDriveState : IZStackParameterDefinitionsZDriveState
	{
		public EnabledParameterType IsConnected { get; set; }
		public EnabledParameterType IsLocked { get; set; }
		public IMicroMeterRangeParameterType CurPosition { get; set; }
		public IOptionalMicroMeterRangeParameterType LimitLower { get; set; }
		public IOptionalMicroMeterRangeParameterType LimitUpper { get; set; }
		public IOptionalMicroMeterRangeParameterType NyquistStepSize { get; set; }
		public IMicroMeterRangeParameterType StepSizeQuantum { get; set; }
		public EnabledParameterType IsEscaped { get; set; }

		internal ZDriveState Copy() => (ZDriveState)MemberwiseClone();
	}

	public abstract class ZStackController : IZStackParameterController
	{
		private readonly BehaviorSubject<ZDriveState> _drive;

		protected ZStackController(BehaviorSubject<ZDriveState> drive, ZStackDefinitions definitions)
		{
			_drive = drive;
			Definitions = new BehaviorSubject<ZStackDefinitions>(definitions);
		}

		public IObservable<IZStackParameterDefinitionsZDriveState> ParameterDefinitionsZDriveState => _drive;
		protected BehaviorSubject<ZStackDefinitions> Definitions { get; }

		public void MoveStageToZPosition(double position)
		{
			var next = _drive.Value.Copy();
			next.CurPosition = ((DoubleRange)next.CurPosition).With(position);
			_drive.OnNext(next);
		}

		public void SetEFI(bool enable) => Change(d => d.Efi = new EFIParameterType { Value = enable });
		public void SetLayers(int layers) => Change(d => d.Layers = new Layers(layers, d.Layers.Definition.Minimum, d.Layers.Definition.Maximum));
		public void SetStepping(double stepping) => Change(d => d.Stepping = ((DoubleRange)d.Stepping).With(stepping));
		public void SetStepSizeMode(ZStackStepSizeMode mode) => Change(d => d.StepSizeMode = mode);
		public void SetLockingMode(ZStackLockingMode mode) => Change(d => d.LockingMode = mode);

		protected void Change(Action<ZStackDefinitions> change)
		{
			var next = Definitions.Value.Copy();
			change(next);
			Definitions.OnNext(next);
		}
	}

	public sealed class ZStackControllerAbsolute : ZStackController, IZStackParameterControllerAbsolute
	{
		public ZStackControllerAbsolute(BehaviorSubject<ZDriveState> drive, ZStackDefinitions definitions) : base(drive, definitions) { }
		public IObservable<IZStackParameterDefinitionsAbsolute> ParameterDefinitions => Definitions;
		public void SetStart(double start) => Change(d => d.Start = ((DoubleRange)d.Start).With(start));
		public void SetEnd(double end) => Change(d => d.End = ((DoubleRange)d.End).With(end));
	}

	public sealed class ZStackControllerRelative : ZStackController, IZStackParameterControllerRelative
	{
		public ZStackControllerRelative(BehaviorSubject<ZDriveState> drive, ZStackDefinitions definitions) : base(drive, definitions) { }
		public IObservable<IZStackParameterDefinitionsRelative> ParameterDefinitions => Definitions;
		public void SetRange(double range) => Change(d => d.Range = ((DoubleRange)d.Range).With(range));
		public void SetTowards(double towards) => Change(d => d.Towards = ((DoubleRange)d.Towards).With(towards));
		public void SetAway(double away) => Change(d => d.Away = ((DoubleRange)d.Away).With(away));
	}

	/// <summary>Hands out the z-stack controller of each type and reports which type is current.</summary>
	public sealed class ComplexAcquisitionParameterController : IComplexAcquisitionParameterController
	{
		private sealed class Definitions : IComplexAcquisitionParameterDefinitions
		{
			public ZStackControllerType CurrentZStackType { get; set; }
		}

		private readonly BehaviorSubject<IComplexAcquisitionParameterDefinitions> _definitions =
			new BehaviorSubject<IComplexAcquisitionParameterDefinitions>(new Definitions());

		public ComplexAcquisitionParameterController(ZStackControllerAbsolute absolute, ZStackControllerRelative relative)
		{
			Absolute = absolute;
			Relative = relative;
		}

		public ZStackControllerAbsolute Absolute { get; }
		public ZStackControllerRelative Relative { get; }
		public IObservable<IComplexAcquisitionParameterDefinitions> ParameterDefinitions => _definitions;

		public ZStackControllerType CurrentZStackType
		{
			get => _definitions.Value.CurrentZStackType;
			set => _definitions.OnNext(new Definitions { CurrentZStackType = value });
		}

		public IZStackParameterController GetZStackParameterController(ZStackControllerType type) =>
			type == ZStackControllerType.Absolute ? (IZStackParameterController)Absolute : Relative;
	}

	public sealed class ManualMiaParameterController : IManualMiaParameterController
	{
		private sealed class Definitions : IManualMiaParameterDefinitions
		{
			public EnabledParameterType AutoAlign { get; set; }
		}

		private readonly BehaviorSubject<IManualMiaParameterDefinitions> _definitions = new BehaviorSubject<IManualMiaParameterDefinitions>(new Definitions());

		public IObservable<IManualMiaParameterDefinitions> ParameterDefinitions => _definitions;

		public void SetAutoAlign(bool align) => _definitions.OnNext(new Definitions { AutoAlign = new EnabledParameterType { Value = align } });
	}

	/// <summary>Hands out its parameter controllers and reports each process it starts.</summary>
	public sealed class AcquisitionProcessManager : IAcquisitionProcessManager
	{
		private sealed class OtherControllers : IHalationRemovalParameterController, IOneTouchEFIParameterController, IInstantMiaParameterController
		{
		}

		private readonly OtherControllers _others = new OtherControllers();
		private readonly Subject<ProcessStateChanged> _stateChanges = new Subject<ProcessStateChanged>();
		private readonly Subject<IProcessInfo> _processInfos = new Subject<IProcessInfo>();
		private readonly Subject<IPrepareStartProcessInfo> _prepareStarts = new Subject<IPrepareStartProcessInfo>();

		public AcquisitionProcessManager(ComplexAcquisitionParameterController complex, ManualMiaParameterController manualMia)
		{
			Complex = complex;
			ManualMia = manualMia;
		}

		public ComplexAcquisitionParameterController Complex { get; }
		public ManualMiaParameterController ManualMia { get; }

		public IComplexAcquisitionParameterController GetComplexAcquisitionParameterController() => Complex;
		public IHalationRemovalParameterController GetHalationRemovalParameterController() => _others;
		public IOneTouchEFIParameterController GetOneTouchEFIParameterController() => _others;
		public IInstantMiaParameterController GetInstantMIAParameterController() => _others;
		public IManualMiaParameterController GetManualMIAParameterController() => ManualMia;

		public void StartProcess(Process process) => _stateChanges.OnNext(new ProcessStateChanged());

		public IDisposable Subscribe(IObserver<ProcessStateChanged> observer) => _stateChanges.Subscribe(observer);
		public IDisposable Subscribe(IObserver<IProcessInfo> observer) => _processInfos.Subscribe(observer);
		public IDisposable Subscribe(IObserver<IPrepareStartProcessInfo> observer) => _prepareStarts.Subscribe(observer);
	}

	public sealed class LiveImageInfo : ILiveImageInfo
	{
		public bool FocusIndicatorAvailable { get; set; }
		public bool FocusPeakingAvailable { get; set; }
		public IObservable<FocusInfo> FocusInfos { get; set; }
	}

	/// <summary>Reports the live image's focus aids; the focus infos flow while the focus indicator is enabled.</summary>
	public sealed class LiveImageSignaler : ILiveImageSignaler
	{
		private readonly BehaviorSubject<ILiveImageInfo> _infos;

		public LiveImageSignaler(bool focusIndicatorAvailable, bool focusPeakingAvailable) =>
			_infos = new BehaviorSubject<ILiveImageInfo>(new LiveImageInfo { FocusIndicatorAvailable = focusIndicatorAvailable, FocusPeakingAvailable = focusPeakingAvailable });

		public IObservable<ILiveImageInfo> LiveImageInfos => _infos;
		public Subject<FocusInfo> FocusInfos { get; } = new Subject<FocusInfo>();

		public void EnableFocusIndicator(bool enable)
		{
			var info = _infos.Value;
			_infos.OnNext(new LiveImageInfo
			{
				FocusIndicatorAvailable = info.FocusIndicatorAvailable,
				FocusPeakingAvailable = info.FocusPeakingAvailable,
				FocusInfos = enable && info.FocusIndicatorAvailable ? FocusInfos : null
			});
		}
	}
}
