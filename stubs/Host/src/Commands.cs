// Stand-in for the host application that loads 001 (AppComponents): contracts it hands in; the plain implementations stand in src/Impl.
using System;
using System.Threading.Tasks;

namespace Xv.Commands
{
	public interface IXvCommandHandler : IObservable<CommandState>
	{
		IObservable<Task> Executions { get; }
		string Label { get; }
		string Description { get; }
		bool IsValid { get; }
		IShortcutKey ShortcutKey { get; }
		IXvCommand CreateCommand();
		Task HandleAsync(IXvCommand command);
	}

	public interface IXvSwitch : IObservable<SwitchState>
	{
		IObservable<Task> Executions { get; }
		bool IsValid { get; }
		IShortcutKey ShortcutKey { get; }
		string GetDescription();
		string GetLabel();
		Task SwitchAsync(Switch state);
		Task SwitchOnContinuousAsync();
	}

	public interface IXvFlipFlop : IObservable<SwitchState>
	{
		IObservable<Task> Executions { get; }
		bool IsValid { get; }
		IShortcutKey ShortcutKey { get; }
		string GetDescription(Switch state);
		string GetLabel(Switch state);
		Task SwitchAsync(Switch state);
	}

	public interface IXvCommand
	{
	}

	public interface IShowHelp : IXvCommand
	{
	}

	public interface ICenterAutoExposureRegion : IXvCommand
	{
	}

	public interface IWhiteBalanceOneTouch : IXvCommand
	{
	}

	public interface IWhiteBalanceAutoSwitch : IXvSwitch
	{
	}

	public interface ILiveFlipFlop : IXvFlipFlop
	{
	}

	public interface IShortcutKey
	{
	}

	public enum Switch
	{
		Off,
		On
	}

	public struct CommandState
	{
		public CommandState(bool isAvailable, bool isEnabled)
		{
			IsAvailable = isAvailable;
			IsEnabled = isEnabled;
		}

		public bool IsAvailable { get; }
		public bool IsEnabled { get; }
	}

	public struct SwitchState
	{
		public SwitchState(bool isAvailable)
		{
			IsAvailable = isAvailable;
		}

		public bool IsAvailable { get; }
	}

	public interface IMeasure2Circle3PSwitch : IXvSwitch
	{
	}

	public interface IMeasure3PointAngleSwitch : IXvSwitch
	{
	}

	public interface IMeasure4PointAngleSwitch : IXvSwitch
	{
	}

	public interface IMeasureAngleRulerSwitch : IXvSwitch
	{
	}

	public interface IMeasureArbitraryLineSwitch : IXvSwitch
	{
	}

	public interface IMeasureArbitraryRectangleSwitch : IXvSwitch
	{
	}

	public interface IMeasureAsymmetricDistancesSwitch : IXvSwitch
	{
	}

	public interface IMeasureCircle2PSwitch : IXvSwitch
	{
	}

	public interface IMeasureCircle3PSwitch : IXvSwitch
	{
	}

	public interface IMeasureEdgeFittedCircle3pSwitch : IXvSwitch
	{
	}

	public interface IMeasureFreePolygonSwitch : IXvSwitch
	{
	}

	public interface IMeasureFreePolylineSwitch : IXvSwitch
	{
	}

	public interface IMeasureHideAuxiliaryToolsSwitch : IXvSwitch
	{
	}

	public interface IMeasureHorizontalLineSwitch : IXvSwitch
	{
	}

	public interface IMeasureInterpolatedPolygonSwitch : IXvSwitch
	{
	}

	public interface IMeasureLinearRulerSwitch : IXvSwitch
	{
	}

	public interface IMeasureMagicWandSwitch : IXvSwitch
	{
	}

	public interface IMeasureMidPointSwitch : IXvSwitch
	{
	}

	public interface IMeasureMultiPerpendicularDistancesSwitch : IXvSwitch
	{
	}

	public interface IMeasureMultiPointCircleSwitch : IXvSwitch
	{
	}

	public interface IMeasurePerpLineSwitch : IXvSwitch
	{
	}

	public interface IMeasurePointGroupSwitch : IXvSwitch
	{
	}

	public interface IMeasurePolygonSwitch : IXvSwitch
	{
	}

	public interface IMeasurePolylineSwitch : IXvSwitch
	{
	}

	public interface IMeasureRectangleSwitch : IXvSwitch
	{
	}

	public interface IMeasureRotatedEllipseSwitch : IXvSwitch
	{
	}

	public interface IMeasureSinglePointSwitch : IXvSwitch
	{
	}

	public interface IMeasureThroatThicknessSwitch : IXvSwitch
	{
	}

	public interface IMeasureVerticalLineSwitch : IXvSwitch
	{
	}
}
