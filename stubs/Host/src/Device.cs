// Stand-in for the host application that loads 001 (AppComponents): contracts it hands in; the plain implementations stand in src/Impl.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using XV.Util;
using System.Windows;

namespace Xv.Device
{
	public interface IXYStage
	{
		IObservable<IXYStageState> States { get; }
		string UnitName { get; }
		Dev.MainId UnitMainId { get; }
		int UnitSubId { get; }
		DriveType DriveType { get; }
		Task MoveDirectionAsync(XYPosition direction, double? speed);
		Task SetPositionAsync(XYPosition position, double? speed = null, bool clip = false);
		Task StopMovingAsync();
	}

	public interface IZStage
	{
		IObservable<IZStageState> States { get; }
		string UnitName { get; }
		Dev.MainId UnitMainId { get; }
		int UnitSubId { get; }
		DriveType DriveType { get; }
		Task MoveDirectionAsync(ZLimit direction, double? speed);
		Task SetPositionAsync(double position, double? speed = null, bool clip = false);
		Task StopMovingAsync();
	}

	public interface IRotoLamp
	{
		string UnitName { get; }
		Dev.MainId UnitMainId { get; }
		int UnitSubId { get; }
		DriveType DriveType { get; }
		System.IObservable<IRotoLampState> States { get; }
		Task SetAutoRotationAsync(AutoRotation rotation);
		Task SetIntensityAsync(int intensity);
		Task SetModeAsync(int modeId);
		Task SetOnOffAsync(bool on);
		Task SetRotationAsync(int rotation);
	}

	public interface IPolarizationAngleChanger
	{
		IObservable<IPolarizationAngleChangerState> States { get; }
		string UnitName { get; }
		Dev.MainId UnitMainId { get; }
		int UnitSubId { get; }
		DriveType DriveType { get; }
		Task SetInOutPositionAsync(bool in_position);
		Task SetPositionAsync(int angle);
	}

	public interface IFilterwheel
	{
		IObservable<IFilterwheelState> States { get; }
		string UnitName { get; }
		Dev.MainId UnitMainId { get; }
		int UnitSubId { get; }
		DriveType DriveType { get; }
		Task SetPositionAsync(int position);
	}

	public interface ICorrectionCollar
	{
		IObservable<ICorrectionCollarState> States { get; }
		string UnitName { get; }
		Dev.MainId UnitMainId { get; }
		int UnitSubId { get; }
		DriveType DriveType { get; }
		Task SetRotationAsync(double rotationAngle);
	}

	public interface IDeviceConfigurationManager
	{
		IObservable<IReadOnlyList<DeviceError>> ErrorList { get; }
		IObservable<IDeviceConfigurationState> States { get; }
		Task SetDeviceConfigurationAsync(string configuration);
	}

	public interface IApertureStop
	{
		IObservable<IApertureStopState> States { get; }
		string UnitName { get; }
		Dev.MainId UnitMainId { get; }
		int UnitSubId { get; }
		DriveType DriveType { get; }
		Task SetMaxModeAsync(bool active);
		Task SetPositionAsync(int position);
	}

	public interface INosepiece
	{
		string UnitName { get; }
		Dev.MainId UnitMainId { get; }
		int UnitSubId { get; }
		DriveType DriveType { get; }
		System.IObservable<INosepieceState> States { get; }
		Task SetPositionAsync(int position);
	}

	public interface IDICSlider
	{
		string UnitName { get; }
		Dev.MainId UnitMainId { get; }
		int UnitSubId { get; }
		DriveType DriveType { get; }
		IObservable<IDICSliderState> States { get; }
		Task SetInOutPositionAsync(bool in_position);
		Task SetPositionAsync(int position);
	}

	public interface ILightManager
	{
		IObservable<ILightManagerState> States { get; }
		bool CanEnableDia();
		bool CanEnableEpi();
		bool EnableDia(bool enable);
		bool EnableEpi(bool enable);
		bool SelectTable(int tableId);
		Task ShowSettingsDialogAsync();
	}

	public interface IMultiPosition
	{
		IObservable<IMultiPositionState> States { get; }
		string UnitName { get; }
		Dev.MainId UnitMainId { get; }
		int UnitSubId { get; }
		DriveType DriveType { get; }
		Task SetPositionAsync(int position);
	}

	public interface IDeviceConfiguration
	{
		string Name { get; }
		IMicroscopeFrame MicroscopeFrame { get; }
		INosepiece Nosepiece { get; }
		ILamp TransmittedLamp { get; }
		ILamp ReflectedLamp { get; }
		IRotoLamp RotoLamp { get; }
		IMagnificationChanger MagnificationChanger { get; }
		Union<IMultiPosition, IApertureStop> TransmittedAperture { get; }
		IReadOnlyList<Union<IMultiPosition, IApertureStop>> ReflectedAperture { get; }
		IPolarizationAngleChanger PolarizationAngleChanger { get; }
		IDICSlider DICSlider { get; }
		IXYStage XYStage { get; }
		IZStage ZStage { get; }
		ITiltAxis TiltAxis { get; }
		IFilterwheel ReflectedFilterwheel { get; }
		ICorrectionCollar CorrectionCollar { get; }
	}

	public interface IDeviceConfigurationState
	{
		IReadOnlyList<string> Configurations { get; }
		IDeviceConfiguration ActiveConfiguration { get; }
	}

	public interface IMagnificationChanger
	{
		string UnitName { get; }
		Dev.MainId UnitMainId { get; }
		int UnitSubId { get; }
		DriveType DriveType { get; }
		bool FixedMagnifications { get; }
		System.IObservable<IMagnificationChangerState> States { get; }
		Task SetMagnificationsAsync(IReadOnlyList<double> magnifications);
		Task SetPositionAsync(int position);
	}

	public interface ITiltAxis
	{
		IObservable<ITiltAxisState> States { get; }
		string UnitName { get; }
		Dev.MainId UnitMainId { get; }
		int UnitSubId { get; }
		DriveType DriveType { get; }
	}

	public interface IObservationMethodManager
	{
		IObservable<IObservationMethodState> States { get; }
		Task SetObservationMethodAsync(int? observationMethodId);
		Task SetSequence(IReadOnlyList<int> observationMethodIds);
	}

	public interface ILamp
	{
		string UnitName { get; }
		Dev.MainId UnitMainId { get; }
		int UnitSubId { get; }
		DriveType DriveType { get; }
		System.IObservable<Xv.Device.ILampState> States { get; }
		Task SetIntensityAsync(int intensity);
		Task SetOnOffAsync(bool on);
	}
	public interface IXYStageState
	{
		ActionState ActionState { get; }
		IXYPositionRange Position { get; }
		IDoubleRange Rotation { get; }
	}

	public interface IZStageState
	{
		ActionState ActionState { get; }
		IDoubleRange Position { get; }
	}

	public interface IRotoLampState
	{
		ActionState ActionState { get; }
		bool Inserted { get; }
		bool On { get; }
		AutoRotation Autorotation { get; }
		IParameter<int, IRangeDefinition<int>> Intensity { get; }
		IParameter<int, IReadOnlyList<BitArray>> Mode { get; }
		IParameter<int, IRangeDefinition<int>> Rotation { get; }
	}

	public interface IPolarizationAngleChangerState
	{
		ActionState ActionState { get; }
		IParameter<int, IReadOnlyList<IDoubleUnit>> Angle { get; }
	}

	public interface IFilterwheelState
	{
		ActionState ActionState { get; }
		IParameter<int, IReadOnlyDictionary<int, Filter?>> Position { get; }
	}

	public interface ICorrectionCollarState
	{
		ActionState ActionState { get; }
		ICorrectionCollarActive active { get; }
	}

	public interface IApertureStopState
	{
		ActionState ActionState { get; }
		IParameter<int, IReadOnlyList<IDoubleUnit>> Position { get; }
		bool MaxModeActive { get; }
	}

	public interface INosepieceState
	{
		ActionState ActionState { get; }
		IParameter<int, IReadOnlyDictionary<int, Objective?>> Position { get; }
	}

	public interface IDICSliderState
	{
		ActionState ActionState { get; }
		IParameter<int, IRangeDefinition<int>> Position { get; }
		int? SensitiveColorPosition { get; }
	}

	public interface ILightManagerState
	{
		int ActiveTableId { get; }
		bool CanEnableEpi { get; }
		bool CanEnableDia { get; }
		bool Locked { get; }
		bool EpiEnabled { get; }
		bool DiaEnabled { get; }
		IReadOnlyList<LightManagerTableItem> Tables { get; }
	}

	public interface IMultiPositionState
	{
		IValue<int> Position { get; }
	}

	public interface IMagnificationChangerState
	{
		ActionState ActionState { get; }
		IParameter<int, IReadOnlyDictionary<int, double>> Position { get; }
	}

	public interface ITiltAxisState
	{
		double Angle { get; }
		bool TiltLocked { get; }
	}

	public interface IObservationMethodState
	{
		int? ActiveObservationMethodId { get; }
		IReadOnlyList<ObservationMethod> ObservationMethods { get; }
	}

	public interface ILampState
	{
		ActionState ActionState { get; }
		IParameter<int, IReadOnlyList<IDoubleUnit>> Intensity { get; }
		bool? On { get; }
	}

	public interface IMicroscopeFrame
	{
		bool Inverted { get; }
		bool FixedZStage { get; }
		FrameGroup FrameGroup { get; }
	}

	public interface IStageHelper
	{
		XYPosition GetBigStepXY();
		XYPosition GetSmallStepXY();
		Rect GetCurrentFOV();
		double GetLowSpeedXY();
		double GetHighSpeedXY();
		XYPosition GetZeroOffsetXY();
		void SetZeroXY();
		void ResetZeroXY();
		double GetBigStepZ();
		double GetSmallStepZ();
		double GetLowSpeedZ();
		double GetHighSpeedZ();
		double GetZeroOffsetZ();
		void SetZeroZ();
		void ResetZeroZ();
		double? GetCurrentEucentricPosition();
	}

	public interface IDoubleRange : IParameter<double, IRangeDefinition<double>>
	{
	}

	public interface IXYPositionRange
	{
		IDoubleRange X { get; }
		IDoubleRange Y { get; }
	}

	public interface ICorrectionCollarActive
	{
		ICorrectionCollarCalibration calibrated { get; }
	}

	public interface ICorrectionCollarCalibration
	{
		bool linked { get; }
		double referencePositionGlass { get; }
		double? referencePositionPlastic { get; }
		IDoubleRange rotationAngle { get; }
	}

	public interface IDoubleUnit
	{
		double Value { get; }
	}

	public class DeviceError
	{
	}

	public struct Objective
	{
	}

	public struct Filter
	{
	}

	public struct LightManagerTableItem
	{
	}

	public struct ObservationMethod
	{
		public int Id { get; set; }
		public bool CanSelect { get; set; }
	}

	public struct XYPosition
	{
		public XYPosition(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double X { get; }
		public double Y { get; }
	}

	public enum ActionState
	{
		Absent, Active, Backwards, Busy, Clicking, DisconnectedOrUnconfigured, Forwards, Idle, Inactive, Locked, NotAvailable, ReadOnly, Ready, Reverse, Unavailable
	}

	public enum DriveType
	{
		Automatic, Fpga, Interlock, Manual, Motorised, Part, SemiAutomatic, SerialSynchronous, Supervisor, Unconfigured, Wafer, ZPie, ZZeiss
	}

	public enum FrameGroup
	{
		GenericManualMicroscope, GroupTirf, POL
	}

	public enum AutoRotation
	{
		None, Off, Left, Right
	}

	public enum ZLimit
	{
		Min, Max
	}
}

namespace Dev
{
	public enum MainId
	{
	}
}

namespace XV.Util
{
	public sealed class Union<T1, T2>
	{
		private readonly T1 _first;
		private readonly T2 _second;
		private readonly bool _isFirst;

		public Union(T1 first)
		{
			_first = first;
			_isFirst = true;
		}

		public Union(T2 second)
		{
			_second = second;
		}

		public TResult Match<TResult>(Func<T1, TResult> first, Func<T2, TResult> second)
		{
			return _isFirst ? first(_first) : second(_second);
		}
	}
}
