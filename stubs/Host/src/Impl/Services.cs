// Stand-in for the host application's services: its logging system, help viewer, crop controller and
// measurement controller.
using System;
using System.IO;
using System.Reactive.Subjects;
using Galsafen.Doc;
using Galsafen.General;
using Galsafen.Help;
using Xv.Meas;

namespace Host
{
	/// <summary>Writes each message it is given, with its level, as one line.</summary>
	public sealed class LoggingSystem : ILoggingSystem
	{
		private readonly TextWriter _writer;

		public LoggingSystem(TextWriter writer) => _writer = writer;

		public void Log(ELogLevel level, string message)
		{
			lock (_writer)
				_writer.WriteLine($"{level.ToString().Substring("ELogLevel_".Length)}: {message}");
		}
	}
}

namespace Host
{
	/// <summary>Shows a help topic: writes the topic's id.</summary>
	public sealed class Help : IHelp
	{
		private readonly TextWriter _writer;

		public Help(TextWriter writer) => _writer = writer;

		public void ShowContextHelp(int topicId) => _writer.WriteLine($"help topic {topicId}");
	}
}

namespace Host
{
	public sealed class CropData : ICropData
	{
		public double PositionX { get; set; }
		public double PositionY { get; set; }
		public double SizeX { get; set; }
		public double SizeY { get; set; }

		internal CropData Copy() => (CropData)MemberwiseClone();

		public override string ToString() => $"{SizeX} x {SizeY} at ({PositionX}, {PositionY})";
	}

	/// <summary>Keeps the crop rectangle it is set and reports it; restores the rectangle before the last change.</summary>
	public sealed class CropController : ICropController
	{
		private readonly BehaviorSubject<CropData> _cropData;
		private CropData _previous;

		public CropController(CropData crop, bool calibrationOk, string unit)
		{
			_cropData = new BehaviorSubject<CropData>(crop);
			CalibrationOk = calibrationOk;
			UnitLocalizedString = unit;
		}

		public IObservable<ICropData> CropData => _cropData;
		public bool CalibrationOk { get; }
		public double PositionX { set => Change(c => c.PositionX = value); }
		public double PositionY { set => Change(c => c.PositionY = value); }
		public double SizeX { set => Change(c => c.SizeX = value); }
		public double SizeY { set => Change(c => c.SizeY = value); }
		public string UnitLocalizedString { get; }
		public bool UseCalibration { get; set; }
		public bool RestorePossible => _previous != null;

		public void PerformRestore()
		{
			if (_previous == null)
				return;
			_cropData.OnNext(_previous);
			_previous = null;
		}

		private void Change(Action<CropData> change)
		{
			_previous = _cropData.Value;
			var next = _previous.Copy();
			change(next);
			_cropData.OnNext(next);
		}
	}
}

namespace Host
{
	public sealed class MacroMeasureInfo : IMacroMeasureInfo
	{
		public string Instruction { get; set; }
	}

	/// <summary>Reports the macro instruction of each measurement it takes.</summary>
	public sealed class MeasurementController : IMeasurementController
	{
		private readonly Subject<IMacroMeasureInfo> _infos = new Subject<IMacroMeasureInfo>();

		public IObservable<IMacroMeasureInfo> MacroMeasureInfos => _infos;

		public void Measure(string instruction) => _infos.OnNext(new MacroMeasureInfo { Instruction = instruction });
	}
}
