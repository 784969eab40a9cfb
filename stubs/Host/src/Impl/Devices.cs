// Stand-in for the host application's device units: each keeps its state, changes it when it is told
// to move, switch or change intensity, and reports the new state on States.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;
using Xv;
using Xv.Device;
using XV.Util;

namespace Host
{
	/// <summary>A state that a unit copies and changes.</summary>
	public abstract class UnitState
	{
		public ActionState ActionState { get; set; } = ActionState.Ready;

		internal UnitState Copy() => (UnitState)MemberwiseClone();
	}

	public abstract class Unit<TState> where TState : UnitState
	{
		private readonly BehaviorSubject<TState> _states;

		protected Unit(string unitName, DriveType driveType, TState state)
		{
			UnitName = unitName;
			DriveType = driveType;
			_states = new BehaviorSubject<TState>(state);
		}

		public string UnitName { get; }
		public Dev.MainId UnitMainId { get; set; }
		public int UnitSubId { get; set; }
		public DriveType DriveType { get; }
		public TState State => _states.Value;

		/// <summary>Publishes a copy of the state with the change applied.</summary>
		public Task Change(Action<TState> change)
		{
			var next = (TState)_states.Value.Copy();
			change(next);
			_states.OnNext(next);
			return Task.CompletedTask;
		}

		protected IObservable<TState> Observe() => _states;
	}

	public sealed class PositionState<TDefinition> : UnitState, INosepieceState, IMagnificationChangerState, IFilterwheelState, IDICSliderState, IMultiPositionState,
		IApertureStopState, IPolarizationAngleChangerState
	{
		public Parameter<int, TDefinition> Position { get; set; }
		public bool MaxModeActive { get; set; }
		public int? SensitiveColorPosition { get; set; }

		IParameter<int, IReadOnlyDictionary<int, Objective?>> INosepieceState.Position => Position as IParameter<int, IReadOnlyDictionary<int, Objective?>>;
		IParameter<int, IReadOnlyDictionary<int, double>> IMagnificationChangerState.Position => Position as IParameter<int, IReadOnlyDictionary<int, double>>;
		IParameter<int, IReadOnlyDictionary<int, Filter?>> IFilterwheelState.Position => Position as IParameter<int, IReadOnlyDictionary<int, Filter?>>;
		IParameter<int, IRangeDefinition<int>> IDICSliderState.Position => Position as IParameter<int, IRangeDefinition<int>>;
		IValue<int> IMultiPositionState.Position => Position;
		IParameter<int, IReadOnlyList<IDoubleUnit>> IApertureStopState.Position => Position as IParameter<int, IReadOnlyList<IDoubleUnit>>;
		IParameter<int, IReadOnlyList<IDoubleUnit>> IPolarizationAngleChangerState.Angle => Position as IParameter<int, IReadOnlyList<IDoubleUnit>>;
	}

	/// <summary>A unit that moves between the positions of its definition; in/out units report Active when in.</summary>
	public class PositionUnit<TDefinition> : Unit<PositionState<TDefinition>>
	{
		public PositionUnit(string unitName, DriveType driveType, int position, TDefinition positions)
			: base(unitName, driveType, new PositionState<TDefinition> { Position = new Parameter<int, TDefinition>(position, positions) })
		{
		}

		public Task SetPositionAsync(int position) => Change(s => s.Position = s.Position.With(position));

		public Task SetInOutPositionAsync(bool in_position) => Change(s => s.ActionState = in_position ? ActionState.Active : ActionState.Inactive);
	}

	public sealed class Nosepiece : PositionUnit<IReadOnlyDictionary<int, Objective?>>, INosepiece
	{
		public Nosepiece(string unitName, DriveType driveType, int position, IReadOnlyDictionary<int, Objective?> objectives) : base(unitName, driveType, position, objectives) { }
		public IObservable<INosepieceState> States => Observe();
	}

	public sealed class MagnificationChanger : PositionUnit<IReadOnlyDictionary<int, double>>, IMagnificationChanger
	{
		public MagnificationChanger(string unitName, DriveType driveType, int position, IReadOnlyDictionary<int, double> magnifications) : base(unitName, driveType, position, magnifications) { }
		public bool FixedMagnifications { get; set; }
		public IObservable<IMagnificationChangerState> States => Observe();

		public Task SetMagnificationsAsync(IReadOnlyList<double> magnifications) =>
			Change(s => s.Position = new Parameter<int, IReadOnlyDictionary<int, double>>(s.Position.Value, magnifications.Select((m, i) => (m, i)).ToDictionary(p => p.i, p => p.m)));
	}

	public sealed class Filterwheel : PositionUnit<IReadOnlyDictionary<int, Filter?>>, IFilterwheel
	{
		public Filterwheel(string unitName, DriveType driveType, int position, IReadOnlyDictionary<int, Filter?> filters) : base(unitName, driveType, position, filters) { }
		public IObservable<IFilterwheelState> States => Observe();
	}

	public sealed class DICSlider : PositionUnit<IRangeDefinition<int>>, IDICSlider
	{
		public DICSlider(string unitName, DriveType driveType, int position, IRangeDefinition<int> range) : base(unitName, driveType, position, range) { }
		public IObservable<IDICSliderState> States => Observe();
	}

	public sealed class MultiPosition : PositionUnit<int>, IMultiPosition
	{
		public MultiPosition(string unitName, DriveType driveType, int position, int positions) : base(unitName, driveType, position, positions) { }
		public IObservable<IMultiPositionState> States => Observe();
	}

	public sealed class ApertureStop : PositionUnit<IReadOnlyList<IDoubleUnit>>, IApertureStop
	{
		public ApertureStop(string unitName, DriveType driveType, int position, IReadOnlyList<IDoubleUnit> apertures) : base(unitName, driveType, position, apertures) { }
		public IObservable<IApertureStopState> States => Observe();
		public Task SetMaxModeAsync(bool active) => Change(s => s.MaxModeActive = active);
	}

	public sealed class PolarizationAngleChanger : PositionUnit<IReadOnlyList<IDoubleUnit>>, IPolarizationAngleChanger
	{
		public PolarizationAngleChanger(string unitName, DriveType driveType, int angle, IReadOnlyList<IDoubleUnit> angles) : base(unitName, driveType, angle, angles) { }
		public IObservable<IPolarizationAngleChangerState> States => Observe();
	}

	public sealed class LampState : UnitState, ILampState
	{
		public Parameter<int, IReadOnlyList<IDoubleUnit>> Intensity { get; set; }
		public bool? On { get; set; }
		IParameter<int, IReadOnlyList<IDoubleUnit>> ILampState.Intensity => Intensity;
	}

	/// <summary>A lamp whose intensity is an index into its list of intensities.</summary>
	public sealed class Lamp : Unit<LampState>, ILamp
	{
		public Lamp(string unitName, DriveType driveType, IReadOnlyList<IDoubleUnit> intensities, int intensity = 0, bool? on = false)
			: base(unitName, driveType, new LampState { Intensity = new Parameter<int, IReadOnlyList<IDoubleUnit>>(intensity, intensities), On = on })
		{
		}

		public IObservable<ILampState> States => Observe();
		public Task SetIntensityAsync(int intensity) => Change(s => s.Intensity = s.Intensity.With(intensity));
		public Task SetOnOffAsync(bool on) => Change(s => s.On = on);
	}

	public sealed class RotoLampState : UnitState, IRotoLampState
	{
		public bool Inserted { get; set; } = true;
		public bool On { get; set; }
		public AutoRotation Autorotation { get; set; } = AutoRotation.Off;
		public Parameter<int, IRangeDefinition<int>> Intensity { get; set; }
		public Parameter<int, IReadOnlyList<BitArray>> Mode { get; set; }
		public Parameter<int, IRangeDefinition<int>> Rotation { get; set; }
		IParameter<int, IRangeDefinition<int>> IRotoLampState.Intensity => Intensity;
		IParameter<int, IReadOnlyList<BitArray>> IRotoLampState.Mode => Mode;
		IParameter<int, IRangeDefinition<int>> IRotoLampState.Rotation => Rotation;
	}

	/// <summary>A rotational lamp: segment patterns (modes), a rotation step and an intensity.</summary>
	public sealed class RotoLamp : Unit<RotoLampState>, IRotoLamp
	{
		public RotoLamp(string unitName, DriveType driveType, IReadOnlyList<BitArray> modes, int rotations, int maximumIntensity)
			: base(unitName, driveType, new RotoLampState
			{
				Intensity = new Parameter<int, IRangeDefinition<int>>(0, new RangeDefinition<int>(0, maximumIntensity)),
				Mode = new Parameter<int, IReadOnlyList<BitArray>>(0, modes),
				Rotation = new Parameter<int, IRangeDefinition<int>>(0, new RangeDefinition<int>(0, rotations - 1))
			})
		{
		}

		public IObservable<IRotoLampState> States => Observe();
		public Task SetAutoRotationAsync(AutoRotation rotation) => Change(s => s.Autorotation = rotation);
		public Task SetIntensityAsync(int intensity) => Change(s => s.Intensity = s.Intensity.With(intensity));
		public Task SetModeAsync(int modeId) => Change(s => s.Mode = s.Mode.With(modeId));
		public Task SetOnOffAsync(bool on) => Change(s => s.On = on);
		public Task SetRotationAsync(int rotation) => Change(s => s.Rotation = s.Rotation.With(rotation));
	}

	public sealed class CorrectionCollarState : UnitState, ICorrectionCollarState, ICorrectionCollarActive, ICorrectionCollarCalibration
	{
		public ICorrectionCollarActive active => this;
		public ICorrectionCollarCalibration calibrated => this;
		public bool linked { get; set; }
		public double referencePositionGlass { get; set; }
		public double? referencePositionPlastic { get; set; }
		public DoubleRange RotationAngle { get; set; }
		public IDoubleRange rotationAngle => RotationAngle;
	}

	public sealed class CorrectionCollar : Unit<CorrectionCollarState>, ICorrectionCollar
	{
		public CorrectionCollar(string unitName, DriveType driveType, double referenceGlass, double? referencePlastic, DoubleRange rotationAngle)
			: base(unitName, driveType, new CorrectionCollarState { referencePositionGlass = referenceGlass, referencePositionPlastic = referencePlastic, RotationAngle = rotationAngle })
		{
		}

		public IObservable<ICorrectionCollarState> States => Observe();
		public Task SetRotationAsync(double rotationAngle) => Change(s => s.RotationAngle = s.RotationAngle.With(rotationAngle));
	}

	public sealed class TiltAxisState : UnitState, ITiltAxisState
	{
		public double Angle { get; set; }
		public bool TiltLocked { get; set; }
	}

	public sealed class TiltAxis : Unit<TiltAxisState>, ITiltAxis
	{
		public TiltAxis(string unitName, DriveType driveType, double angle, bool locked)
			: base(unitName, driveType, new TiltAxisState { Angle = angle, TiltLocked = locked })
		{
		}

		public IObservable<ITiltAxisState> States => Observe();
	}

	public sealed class XYStageState : UnitState, IXYStageState, IXYPositionRange
	{
		public DoubleRange X { get; set; }
		public DoubleRange Y { get; set; }
		public DoubleRange Angle { get; set; }
		public IXYPositionRange Position => this;
		public IDoubleRange Rotation => Angle;
		IDoubleRange IXYPositionRange.X => X;
		IDoubleRange IXYPositionRange.Y => Y;
	}

	/// <summary>An XY stage: goes to a position (clipped to its range when asked, else refused out of range),
	/// moves on in a direction until it is stopped (Forwards), and rests Idle.</summary>
	public sealed class XYStage : Unit<XYStageState>, IXYStage
	{
		public XYStage(string unitName, DriveType driveType, DoubleRange x, DoubleRange y, DoubleRange rotation)
			: base(unitName, driveType, new XYStageState { ActionState = ActionState.Idle, X = x, Y = y, Angle = rotation })
		{
		}

		public IObservable<IXYStageState> States => Observe();
		public XYPosition? Direction { get; private set; }
		public double? Speed { get; private set; }

		public Task MoveDirectionAsync(XYPosition direction, double? speed)
		{
			Direction = direction;
			Speed = speed;
			return Change(s => s.ActionState = ActionState.Forwards);
		}

		public Task SetPositionAsync(XYPosition position, double? speed = null, bool clip = false)
		{
			if (!clip && (Stage.Outside(State.X, position.X) || Stage.Outside(State.Y, position.Y)))
				return Task.FromException(new ArgumentOutOfRangeException(nameof(position)));
			return Change(s =>
			{
				s.X = s.X.With(Stage.Clip(s.X, position.X));
				s.Y = s.Y.With(Stage.Clip(s.Y, position.Y));
			});
		}

		public Task StopMovingAsync()
		{
			Direction = null;
			return Change(s => s.ActionState = ActionState.Idle);
		}
	}

	public sealed class ZStageState : UnitState, IZStageState
	{
		public DoubleRange Z { get; set; }
		public IDoubleRange Position => Z;
	}

	/// <summary>A Z stage: goes to a position, moves on towards a limit until it is stopped (Forwards to Max,
	/// Backwards to Min), and rests Idle.</summary>
	public sealed class ZStage : Unit<ZStageState>, IZStage
	{
		public ZStage(string unitName, DriveType driveType, DoubleRange z)
			: base(unitName, driveType, new ZStageState { ActionState = ActionState.Idle, Z = z })
		{
		}

		public IObservable<IZStageState> States => Observe();
		public double? Speed { get; private set; }

		public Task MoveDirectionAsync(ZLimit direction, double? speed)
		{
			Speed = speed;
			return Change(s => s.ActionState = direction == ZLimit.Max ? ActionState.Forwards : ActionState.Backwards);
		}

		public Task SetPositionAsync(double position, double? speed = null, bool clip = false)
		{
			if (!clip && Stage.Outside(State.Z, position))
				return Task.FromException(new ArgumentOutOfRangeException(nameof(position)));
			return Change(s => s.Z = s.Z.With(Stage.Clip(s.Z, position)));
		}

		public Task StopMovingAsync() => Change(s => s.ActionState = ActionState.Idle);
	}

	internal static class Stage
	{
		internal static bool Outside(IDoubleRange range, double value) => value < range.Definition.Minimum || value > range.Definition.Maximum;

		internal static double Clip(IDoubleRange range, double value) => Math.Min(range.Definition.Maximum, Math.Max(range.Definition.Minimum, value));
	}

	public sealed class MicroscopeFrame : IMicroscopeFrame
	{
		public bool Inverted { get; set; }
		public bool FixedZStage { get; set; }
		public FrameGroup FrameGroup { get; set; }
	}

	/// <summary>Step sizes, speeds and the field of view of the stages, and the zero offsets taken from their positions.</summary>
	public sealed class StageHelper : IStageHelper
	{
		private readonly XYStage _xyStage;
		private readonly ZStage _zStage;
		private XYPosition _zeroXY;
		private double _zeroZ;

		public StageHelper(XYStage xyStage, ZStage zStage)
		{
			_xyStage = xyStage;
			_zStage = zStage;
		}

		public XYPosition BigStepXY { get; set; } = new XYPosition(1000, 1000);
		public XYPosition SmallStepXY { get; set; } = new XYPosition(100, 100);
		public double BigStepZ { get; set; } = 100;
		public double SmallStepZ { get; set; } = 10;
		public double LowSpeed { get; set; } = 10;
		public double HighSpeed { get; set; } = 100;
		public Rect FieldOfView { get; set; } = new Rect(0, 0, 640, 480);
		public double? EucentricPosition { get; set; }

		public XYPosition GetBigStepXY() => BigStepXY;
		public XYPosition GetSmallStepXY() => SmallStepXY;
		public Rect GetCurrentFOV() => FieldOfView;
		public double GetLowSpeedXY() => LowSpeed;
		public double GetHighSpeedXY() => HighSpeed;
		public XYPosition GetZeroOffsetXY() => _zeroXY;
		public void SetZeroXY() => _zeroXY = new XYPosition(_xyStage.State.X.Value, _xyStage.State.Y.Value);
		public void ResetZeroXY() => _zeroXY = new XYPosition(0, 0);
		public double GetBigStepZ() => BigStepZ;
		public double GetSmallStepZ() => SmallStepZ;
		public double GetLowSpeedZ() => LowSpeed;
		public double GetHighSpeedZ() => HighSpeed;
		public double GetZeroOffsetZ() => _zeroZ;
		public void SetZeroZ() => _zeroZ = _zStage.State.Z.Value;
		public void ResetZeroZ() => _zeroZ = 0;
		public double? GetCurrentEucentricPosition() => EucentricPosition;
	}

	public sealed class DeviceConfiguration : IDeviceConfiguration
	{
		public string Name { get; set; }
		public IMicroscopeFrame MicroscopeFrame { get; set; }
		public INosepiece Nosepiece { get; set; }
		public ILamp TransmittedLamp { get; set; }
		public ILamp ReflectedLamp { get; set; }
		public IRotoLamp RotoLamp { get; set; }
		public IMagnificationChanger MagnificationChanger { get; set; }
		public Union<IMultiPosition, IApertureStop> TransmittedAperture { get; set; }
		public IReadOnlyList<Union<IMultiPosition, IApertureStop>> ReflectedAperture { get; set; } = new List<Union<IMultiPosition, IApertureStop>>();
		public IPolarizationAngleChanger PolarizationAngleChanger { get; set; }
		public IDICSlider DICSlider { get; set; }
		public IXYStage XYStage { get; set; }
		public IZStage ZStage { get; set; }
		public ITiltAxis TiltAxis { get; set; }
		public IFilterwheel ReflectedFilterwheel { get; set; }
		public ICorrectionCollar CorrectionCollar { get; set; }
	}

	/// <summary>Holds the named device configurations and switches the active one.</summary>
	public sealed class DeviceConfigurationManager : IDeviceConfigurationManager
	{
		private sealed class State : IDeviceConfigurationState
		{
			public IReadOnlyList<string> Configurations { get; set; }
			public IDeviceConfiguration ActiveConfiguration { get; set; }
		}

		private readonly IReadOnlyList<IDeviceConfiguration> _configurations;
		private readonly BehaviorSubject<IDeviceConfigurationState> _states;
		private readonly BehaviorSubject<IReadOnlyList<DeviceError>> _errors = new BehaviorSubject<IReadOnlyList<DeviceError>>(new DeviceError[0]);

		public DeviceConfigurationManager(params IDeviceConfiguration[] configurations)
		{
			_configurations = configurations;
			_states = new BehaviorSubject<IDeviceConfigurationState>(new State { Configurations = configurations.Select(c => c.Name).ToList(), ActiveConfiguration = configurations.FirstOrDefault() });
		}

		public IObservable<IReadOnlyList<DeviceError>> ErrorList => _errors;
		public IObservable<IDeviceConfigurationState> States => _states;

		public Task SetDeviceConfigurationAsync(string configuration)
		{
			var active = _configurations.FirstOrDefault(c => c.Name == configuration);
			if (active == null)
				return Task.FromException(new ArgumentException($"No device configuration '{configuration}'.", nameof(configuration)));
			_states.OnNext(new State { Configurations = _states.Value.Configurations, ActiveConfiguration = active });
			return Task.CompletedTask;
		}
	}

	public sealed class LightManagerState : ILightManagerState
	{
		public int ActiveTableId { get; set; }
		public bool CanEnableEpi { get; set; }
		public bool CanEnableDia { get; set; }
		public bool Locked { get; set; }
		public bool EpiEnabled { get; set; }
		public bool DiaEnabled { get; set; }
		public IReadOnlyList<LightManagerTableItem> Tables { get; set; }

		internal LightManagerState Copy() => (LightManagerState)MemberwiseClone();
	}

	/// <summary>Enables reflected (epi) and transmitted (dia) light where it may, and selects the light table.</summary>
	public sealed class LightManager : ILightManager
	{
		private readonly BehaviorSubject<ILightManagerState> _states;

		public LightManager(LightManagerState state) => _states = new BehaviorSubject<ILightManagerState>(state);

		public IObservable<ILightManagerState> States => _states;
		public int SettingsDialogsShown { get; private set; }
		public bool CanEnableDia() => _states.Value.CanEnableDia && !_states.Value.Locked;
		public bool CanEnableEpi() => _states.Value.CanEnableEpi && !_states.Value.Locked;
		public bool EnableDia(bool enable) => CanEnableDia() && Change(s => s.DiaEnabled = enable);
		public bool EnableEpi(bool enable) => CanEnableEpi() && Change(s => s.EpiEnabled = enable);
		public bool SelectTable(int tableId) => !_states.Value.Locked && Change(s => s.ActiveTableId = tableId);

		public Task ShowSettingsDialogAsync()
		{
			SettingsDialogsShown++;
			return Task.CompletedTask;
		}

		private bool Change(Action<LightManagerState> change)
		{
			var next = ((LightManagerState)_states.Value).Copy();
			change(next);
			_states.OnNext(next);
			return true;
		}
	}

	/// <summary>Selects an observation method among those that can be selected, and keeps the sequence.</summary>
	public sealed class ObservationMethodManager : IObservationMethodManager
	{
		private sealed class State : IObservationMethodState
		{
			public int? ActiveObservationMethodId { get; set; }
			public IReadOnlyList<ObservationMethod> ObservationMethods { get; set; }
		}

		private readonly BehaviorSubject<IObservationMethodState> _states;

		public ObservationMethodManager(params ObservationMethod[] methods) =>
			_states = new BehaviorSubject<IObservationMethodState>(new State { ObservationMethods = methods });

		public IObservable<IObservationMethodState> States => _states;
		public IReadOnlyList<int> Sequence { get; private set; } = new int[0];

		public Task SetObservationMethodAsync(int? observationMethodId)
		{
			var methods = _states.Value.ObservationMethods;
			if (observationMethodId != null && !methods.Any(m => m.Id == observationMethodId && m.CanSelect))
				return Task.FromException(new ArgumentException($"Observation method {observationMethodId} cannot be selected.", nameof(observationMethodId)));
			_states.OnNext(new State { ActiveObservationMethodId = observationMethodId, ObservationMethods = methods });
			return Task.CompletedTask;
		}

		public Task SetSequence(IReadOnlyList<int> observationMethodIds)
		{
			Sequence = observationMethodIds;
			return Task.CompletedTask;
		}
	}
}
