/*
 * Non-generic base that adapts an IXvCommandHandler to ICommandInfo. Description, label and
 * shortcut can be overridden and fall back to the handler's values while unset. The handler itself
 * serves as the States stream.
 */
using System;
using System.Reactive.Subjects;
using System.Resources;
using SimpleInjector;
using Xv.Commands;

namespace AppComponents.Commands
{
	internal abstract class XvCommandInfo : ICommandInfo
	{
		private string? _description;
		private string? _label;
		private IShortcutKey? _shortcutKey;

		public XvCommandInfo(IXvCommandHandler handler)
		{
			Handler = handler ?? throw new ArgumentNullException(nameof(handler));
			States = Handler;
			// Validity is captured once here, so later changes to the handler's IsValid are not
			// seen.
			IsValid = handler.IsValid;
		}

		public abstract Type CommandType { get; }
		public string IconName { get; set; } = string.Empty;

		public string Description
		{
			get => _description ?? Handler.Description;
			set => _description = value;
		}

		protected IXvCommandHandler Handler { get; }
		public bool IsValid { get; }

		public string Label
		{
			get => _label ?? Handler.Label;
			set => _label = value;
		}

		public IShortcutKey ShortcutKey
		{
			get => _shortcutKey ?? Handler.ShortcutKey;
			set => _shortcutKey = value;
		}

		public IObservable<CommandState> States { get; }
	}
}
