/*
 * Each test builds a Hosting, resolves a component from its container, and drives it through the
 * host's managed objects or through native calls into xvgeneral and xvpart. It then checks what
 * Rec recorders or the host's text writers collected. Recorders subscribe before the action
 * wherever every value matters; a few subscribe afterwards to check that a stream hands its
 * current value to a late subscriber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using AppComponents.Commands;
using AppComponents.Commands.Decorators;
using AppComponents.Configuration;
using AppComponents.Error;
using AppComponents.Extensions;
using AppComponents.Help;
using AppComponents.Logging;
using AppComponents.Models.Annotation;
using AppComponents.Models.Imaging;
using AppComponents.Models.Measurement;
using AppComponents.Processes;
using AppComponents.StatusStorage;
using Galsafen.General.Message;
using EState = Galsafen.Progress.EState;
using Host;
using Xv.Commands;
using Xunit;

namespace AppComponents.Tests
{
    /// <summary>The jobs that run through the container as Register joins it with the example's host.</summary>
    public class RegisterTests
    {
        /// <summary>
        /// Native entry points that create message data and processes, post to the host's router,
        /// report progress, start monitoring and set a result count; the *_new ones get their first
        /// pointer from AppHostComponents.Native.
        /// </summary>
        [DllImport("xvgeneral")] private static extern void general_message_data_new(IntPtr sharedPtr);
        [DllImport("xvgeneral")] private static extern void general_router_post(IntPtr router, int id, IntPtr data);
        [DllImport("xvgeneral")] private static extern void general_process_new(IntPtr sharedPtr, string name, int canCancel, int canPause);
        [DllImport("xvgeneral")] private static extern void general_process_report(IntPtr process, int state, string activity, double elapsed, double value, double remaining);
        [DllImport("xvgeneral")] private static extern void general_monitor_start(IntPtr monitor, IntPtr process);
        [DllImport("xvpart")] private static extern void part_results_set_count(IntPtr results, uint total);

        [Fact]
        public void RegisterTakesTheTLOnlyBranchBehindTheLicence()
        {
            var hosting = new Hosting();
            var container = hosting.Container;

            // ToList().Wait() blocks until the nosepiece stream completes, so the test expects it
            // to complete empty; a stream that never completed would hang here.
            Assert.Empty(container.GetInstance<ISet<AcquisitionProcesses>>());
            Assert.Empty(container.GetInstance<IObservable<Xv.Device.INosepiece>>().ToList().Wait());
            Assert.Same(hosting.Host.Late.StgNavigator, container.GetInstance<Galsafen.Acquisition.IStgNavigator>());
            Assert.True(container.GetInstance<Util.IOptional<Galsafen.Acquisition.ICameraManager>>().HasValue);
            // Two resolutions give one instance, so ErrorRouter is expected to be a single shared
            // registration.
            Assert.Same(container.GetInstance<ErrorRouter>(), container.GetInstance<ErrorRouter>());
            Assert.NotNull(container.GetInstance<Models.Device.MagnificationChanger>());
        }

        [Fact]
        public void ProductConfigurationRefusesEveryFeature()
        {
            var configuration = new ProductConfiguration(new Hosting().Host.Late);

            Assert.Empty(configuration.AcquisitionProcesses);
            Assert.Empty(configuration.Components);
            Assert.Empty(configuration.DeepLearningFlags);
            Assert.Empty(configuration.EfiFlags);
            Assert.False(configuration.HasAcquisition || configuration.HasStageNavigator || configuration.HasAnyAcquisitionProcess || configuration.HasBestImage || configuration.HasLiveAi);
        }

        [Fact]
        public void CatalogueTakesLabelsFromTheResourcesAndIconsFromTheTables()
        {
            var supplier = new Hosting().Container.GetInstance<ICommandSupplier>();

            // The test expects Description from the resources and IconName from the tables; the
            // help command has no icon, so its icon name is empty.
            var command = supplier.GetCommandInfo<IWhiteBalanceOneTouch>();
            Assert.Equal("Starts one-touch navigated white balance using currently selected configuration", command.Description);
            Assert.Equal("SII_COMMAND_WHITE_BALANCE_ONETOUCH", command.IconName);
            var help = supplier.GetCommandInfo<IShowHelp>();
            Assert.Equal(("Help", ""), (help.Label, help.IconName));
            var whiteBalance = supplier.GetSwitch<IWhiteBalanceAutoSwitch>();
            Assert.Equal(("WhiteBalanceAutoSwitchCommand", "SII_COMMAND_WHITE_BALANCE_AUTOMATIC"), (whiteBalance.Label, whiteBalance.IconName));
            var live = supplier.GetFlipFlop<ILiveFlipFlop>();
            Assert.Equal(("Click to unfreeze the image", "Live on", "SII_COMMAND_STOP_LIVE"), (live.OnDescription, live.OnLabel, live.OffIconName));

            var executions = Rec.Of(command.Executions);
            // Switching the live flip-flop must not count as a white balance execution, so exactly
            // one is recorded.
            command.HandleAsync(command.CreateCommand()).Wait();
            live.SwitchAsync(true).Wait();
            Assert.Single(executions.Values);
            // This recorder subscribes after the calls and still reads Last, so States is expected
            // to give its current state on subscribing.
            Assert.True(Rec.Of(command.States).Last.IsEnabled);
        }

        [Fact]
        public void OverridesReplaceStatesLabelAndHandler()
        {
            var hosting = new Hosting();
            var command = hosting.Container.GetInstance<ICommandSupplier>().GetCommandInfo<IShowHelp>();
            var handled = new List<IShowHelp>();

            // The parameterless overload returns the decorated info with the override interface;
            // the other overload configures the override through a callback.
            var (decorated, properties) = command.DecorateWith<IOverrideCommandInfoProperties>();
            properties.OverrideLabelWith("Manual");
            // The fixed stream replaces the inner states; with these arguments IsEnabled is
            // expected to be false.
            var withStates = decorated.DecorateWith<IOverrideCommandInfoStates>(d => d.OverrideCommandInfoStatesWith(Observable.Return(new CommandState(true, false))));
            var withHandler = (ICommandInfo<IShowHelp>)withStates.DecorateWith<IOverrideCommandInfoHandleAsync<IShowHelp>>(d => d.OverrideHandleAsync(c => { handled.Add(c); return Task.CompletedTask; }));
            withHandler.HandleAsync(withHandler.CreateCommand()).Wait();

            Assert.Equal("Manual", withHandler.Label);
            Assert.False(Rec.Of(withHandler.States).Last.IsEnabled);
            Assert.IsType<ShowHelp>(Assert.Single(handled));
            // Nothing was written to the host's help, so the overriding handler ran instead of the
            // inner one.
            Assert.Equal("", hosting.Host.Help.ToString());
        }

        [Fact]
        public void FailingDecoratedCallReachesErrorRouter()
        {
            // Before Register runs, the callback swaps the command manager's handlers for one
            // whose white balance task fails at once.
            var hosting = new Hosting(host => ((CommandManager)host.Late.CommandManager).XvCommandHandlers = new IXvCommandHandler[]
            {
                new XvCommandHandler<WhiteBalanceOneTouch>("White balance", "", c => Task.FromException(new InvalidOperationException("no white"))),
            });
            // Subscribing before the call keeps the error, which is expected on this stream
            // exactly once.
            var errors = Rec.Of(hosting.Container.GetInstance<IObservable<Exception>>());

            var command = hosting.Container.GetInstance<ICommandInfo<IWhiteBalanceOneTouch>>();
            // IsFaulted is read without waiting, so the task is expected to be faulted already
            // when HandleAsync returns.
            Assert.True(command.HandleAsync(command.CreateCommand()).IsFaulted);

            Assert.Equal("no white", Assert.Single(errors.Values).Message);
        }

        [Fact]
        public void ProcessMonitorFollowsProgressAndPassesRequests()
        {
            var hosting = new Hosting();
            var processes = Rec.Of(hosting.Container.GetInstance<IProcessMonitor>().Processes);
            // The two 1 flags allow cancel and pause, which the managed process reports through
            // IsCancelable and IsPauseable.
            IntPtr native = AppHostComponents.Native(p => general_process_new(p, "Export", 1, 1));
            general_monitor_start(hosting.Host.Monitor, native);
            var process = Assert.Single(processes.Values);
            var infos = Rec.Of(process.ProcessInfos);

            // Arguments are state, activity, elapsed, value and remaining; value 40 reappears as
            // Progress 40.0 in the first info.
            general_process_report(native, (int)EState.Running, "copying", 2, 40, 3);
            // Pause, Resume and Cancel between reports are expected to appear as requests in the
            // infos, with Request.cancel in the last one.
            process.Pause();
            general_process_report(native, (int)EState.Paused, "copying", 2, 40, 3);
            process.Resume();
            general_process_report(native, (int)EState.Running, "copying", 3, 60, 2);
            process.Cancel();

            Assert.Equal("Export", process.Name);
            Assert.True(process.IsCancelable && process.IsPauseable);
            Assert.Equal(("copying", 40.0, State.running, (Request?)null), (infos.Values[0].Action, infos.Values[0].Progress, infos.Values[0].State, infos.Values[0].Request));
            Assert.Contains(infos.Values, i => i.State == State.paused);
            Assert.Equal(Request.cancel, infos.Last.Request);
        }

        [Fact]
        public void ProgressOfAProcessReachesItsInfos()
        {
            var progress = new Progress<ProgressState>();
            var done = new TaskCompletionSource<bool>();
            var process = new Process("Export", done.Task, null, null, progress);
            // Take(1) keeps only the first info carrying a progress value.
            var infos = Rec.Of(process.ProcessInfos.Where(i => i.Progress != null).Take(1));

            ((IProgress<ProgressState>)progress).Report(new ProgressState("writing", TimeSpan.FromSeconds(1), 50));
            // Progress<T> delivers reports through the captured synchronization context or the
            // thread pool, so the report arrives later; this waits up to five seconds and throws
            // TimeoutException otherwise.
            process.ProcessInfos.Where(i => i.Progress != null).Take(1).Timeout(TimeSpan.FromSeconds(5)).Wait();
            done.SetResult(true);

            Assert.Equal(("writing", 50.0), (infos.Last.Action, infos.Last.Progress));
        }

        [Fact]
        public void LogMessagesReachTheHostLoggingSystem()
        {
            var hosting = new Hosting();
            var log = new ObservableLog();
            var messages = Rec.Of(log.Messages);
            // The NativeLog is not kept; it is created for the link it makes from the log to the
            // host's logging system, whose text the test reads from hosting.Log.
            new NativeLog(hosting.Host.Late.LoggingSystem, log);

            log.Warn("stage {0} not found", "XY");
            // The object cast picks the overload taking a message object and an exception; the
            // exception's message is expected in the text too.
            log.Error((object)"camera lost", new TimeoutException("no frame"));

            Assert.Equal(LogLevel.Warning, messages.Values[0].Level);
            var written = hosting.Log.ToString();
            Assert.Contains("Warning: stage XY not found", written);
            Assert.Contains("Error: camera lost", written);
            Assert.Contains("no frame", written);
        }

        [Fact]
        public void UnhandledExceptionLoggerNeedsTheCOMRuntimeHostThatMonoLacks()
        {
            Assert.Throws<PlatformNotSupportedException>(() => new UnhandledExceptionLogger(new ObservableLog()));
        }

        private enum Page { Stage }

        private sealed class Tags : IHelpTagProvider
        {
            public IEnumerable<object> GetHelpTags() => new object[] { Page.Stage };
        }

        [Fact]
        public void RoutedHelpMessageShowsTheContextTopic()
        {
            var hosting = new Hosting();
            var rules = new TopicRules();
            rules.AddRule().AndAny<Page>();
            var topics = new HelpTopics(new List<(bool, int, IEnumerable<object>)> { (true, 42, new object[] { Page.Stage }) }, rules);

            using (new HelpService(hosting.Host.Late.Help, new Tags(), topics, hosting.Host.Late.MessageRouter))
                general_router_post(hosting.Host.Router, (int)MessageId.requestShowHelp, AppHostComponents.Native(general_message_data_new));

            Assert.Equal("help topic 42", hosting.Host.Help.ToString().Trim());
        }

        [Fact]
        public void CropKeepsAndRestoresTheRectangle()
        {
            var crop = new Hosting().Container.GetInstance<Crop>();
            // The first recorded value is the current rectangle, sent on subscribing.
            var changes = Rec.Of(crop.Changes);

            crop.PositionX = 10;
            crop.SizeX = 100;
            // Restoring takes the size back to 2048 x 1536 but keeps position X at 10, and
            // afterwards no further restore is possible.
            crop.PerformRestore();

            Assert.Equal(new[] { "2048 x 1536 at (0, 0)", "2048 x 1536 at (10, 0)", "100 x 1536 at (10, 0)", "2048 x 1536 at (10, 0)" }, changes.Values.Select(c => c.ToString()));
            Assert.False(crop.IsRestorePossible);
            Assert.Equal("µm", crop.UnitTerm);
        }

        [Fact]
        public void AnnotationLineFontAndSelectionFollowTheDrawing()
        {
            var hosting = new Hosting();
            var line = hosting.Container.GetInstance<Line>();
            var font = hosting.Container.GetInstance<Font>();
            var lines = Rec.Of(line.LineSettings);
            var count = Rec.Of(hosting.Container.GetInstance<Selection>().Count);

            hosting.Host.Select(hosting.Host.Line);
            line.SetWidth(new Points(40));

            Assert.Equal(1ul, count.Last);
            // Width is read back in twips and expected to equal the 40 given to Points.
            Assert.Equal(40u, lines.Last.Width?.Twips);
            Assert.Contains(font.Families, f => f.Name == "DejaVu Sans");
        }

        [Fact]
        public void SelectionCountGivesTheCurrentCountToALateSubscriber()
        {
            var hosting = new Hosting();
            var selection = hosting.Container.GetInstance<Selection>();
            // The selection happens before Count is subscribed, so the value read must come from
            // subscribing.
            hosting.Host.Select(hosting.Host.Line);

            Assert.Equal(1ul, Rec.Of(selection.Count).Last);
        }

        [Fact]
        public void MeasurementToolsFavouritesWorkflowMacrosAndCounts()
        {
            var hosting = new Hosting();
            var container = hosting.Container;
            var available = container.GetInstance<Available2dMeasurements>();
            var favourites = container.GetInstance<GeoMeasurementFavoriteTools>();
            var requests = Rec.Of(favourites);
            var macros = Rec.Of(container.GetInstance<MacroInstructions>().MacroMeasureInfos);
            var counts = Rec.Of(container.GetInstance<CountAndMeasure>().ParticleResultManager.ParticleCountInfo);

            // Keeps the second and third default favourites, which are later read back as the
            // arbitrary line and 3-point angle switches.
            favourites.SetCurrentFavoritesAsSwitches(favourites.DefaultFavoritesAsSwitches.Skip(1).Take(2));
            ((Host.MeasurementController)hosting.Host.Late.MeasurementController).Measure("line 1");
            // A native total of 17 is expected to reach ParticleCountInfo as totalCount.
            part_results_set_count(hosting.Host.Results, 17);
            var workflow = new WorkflowCommandSet(hosting.Host.Late.CommandManager.XvCommandHandlers);

            Assert.Equal(28, available.AvailableFavoritesSwitches.Count());
            // A new tool set over a new storage on the same folder reads the favourites back, so
            // setting them is expected to have written status.xml.
            Assert.Equal(new[] { "MeasureArbitraryLineSwitch", "Measure3PointAngleSwitch" }, new GeoMeasurementFavoriteTools(new SimpleXmlStatusStorage(hosting.Folder, "status.xml"), container.GetInstance<ICommandSupplier>(), available).ReadCurrentFavoritesAsSwitches().Select(s => s.Label));
            // The favourites tool is itself observable and is expected to send one value across
            // the subscription and the change.
            Assert.Single(requests.Values);
            Assert.Equal("line 1", ((MacroMeasureInfo)macros.Last).Instruction);
            Assert.Equal(17u, counts.Last.totalCount);
            Assert.Equal(2, workflow.WorkflowCommands.Count);
        }
    }
}
