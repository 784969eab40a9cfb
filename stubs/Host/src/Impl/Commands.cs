// Stand-in for the host application: its command manager with command handlers, switches and flip-flops.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xv.Commands;

namespace Host
{
	public sealed class ShowHelp : IShowHelp
	{
	}

	public sealed class WhiteBalanceOneTouch : IWhiteBalanceOneTouch
	{
	}

	/// <summary>Runs its action for each command it is handed, reports every run on Executions and its state.</summary>
	public sealed class XvCommandHandler<TCommand> : IXvCommandHandler where TCommand : IXvCommand, new()
	{
		private readonly Func<TCommand, Task> _run;
		private readonly Subject<Task> _executions = new Subject<Task>();
		private readonly BehaviorSubject<CommandState> _states = new BehaviorSubject<CommandState>(new CommandState(true, true));

		public XvCommandHandler(string label, string description, Func<TCommand, Task> run)
		{
			Label = label;
			Description = description;
			_run = run;
		}

		public IObservable<Task> Executions => _executions;
		public string Label { get; }
		public string Description { get; }
		public bool IsValid => true;
		public IShortcutKey ShortcutKey => null;

		public IXvCommand CreateCommand() => new TCommand();

		public Task HandleAsync(IXvCommand command)
		{
			var task = _run((TCommand)command);
			_executions.OnNext(task);
			return task;
		}

		public IDisposable Subscribe(IObserver<CommandState> observer) => _states.Subscribe(observer);
	}

	/// <summary>A switch of type T: keeps its position, reports each switching on Executions.</summary>
	public sealed class XvSwitch<T> : IXvSwitch where T : IXvSwitch
	{
		private readonly Subject<Task> _executions = new Subject<Task>();
		private readonly BehaviorSubject<SwitchState> _states;
		private readonly string _label;

		public XvSwitch(string label, bool isAvailable = true)
		{
			_label = label;
			_states = new BehaviorSubject<SwitchState>(new SwitchState(isAvailable));
		}

		public Switch Position { get; private set; }
		public bool Continuous { get; private set; }
		public IObservable<Task> Executions => _executions;
		public bool IsValid => true;
		public IShortcutKey ShortcutKey => null;
		public string GetDescription() => _label;
		public string GetLabel() => _label;

		public Task SwitchAsync(Switch state)
		{
			Position = state;
			Continuous = false;
			return Run();
		}

		public Task SwitchOnContinuousAsync()
		{
			Position = Switch.On;
			Continuous = true;
			return Run();
		}

		public IDisposable Subscribe(IObserver<SwitchState> observer) => _states.Subscribe(observer);

		private Task Run()
		{
			_executions.OnNext(Task.CompletedTask);
			return Task.CompletedTask;
		}
	}

	/// <summary>A flip-flop of type T: keeps its position, with a label and description per position.</summary>
	public sealed class XvFlipFlop<T> : IXvFlipFlop where T : IXvFlipFlop
	{
		private readonly Subject<Task> _executions = new Subject<Task>();
		private readonly BehaviorSubject<SwitchState> _states = new BehaviorSubject<SwitchState>(new SwitchState(true));
		private readonly string _onLabel, _offLabel;

		public XvFlipFlop(string onLabel, string offLabel)
		{
			_onLabel = onLabel;
			_offLabel = offLabel;
		}

		public Switch Position { get; private set; }
		public IObservable<Task> Executions => _executions;
		public bool IsValid => true;
		public IShortcutKey ShortcutKey => null;
		public string GetDescription(Switch state) => GetLabel(state);
		public string GetLabel(Switch state) => state == Switch.On ? _onLabel : _offLabel;

		public Task SwitchAsync(Switch state)
		{
			Position = state;
			_executions.OnNext(Task.CompletedTask);
			return Task.CompletedTask;
		}

		public IDisposable Subscribe(IObserver<SwitchState> observer) => _states.Subscribe(observer);
	}

	public sealed class CommandManager : Xv.ICommandManager
	{
		public IReadOnlyList<IXvCommandHandler> XvCommandHandlers { get; set; } = new List<IXvCommandHandler>();
		public IReadOnlyList<IXvSwitch> XvSwitches { get; set; } = new List<IXvSwitch>();
		public IReadOnlyList<IXvFlipFlop> XvFlipFlops { get; set; } = new List<IXvFlipFlop>();
	}
}
