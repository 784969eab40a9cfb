/*
 * Tests the managed wrappers of the native general-service objects built through GeneralHost. Each
 * object is created natively into a host block, wrapped through its typemap, and then either
 * queried directly or observed with a Recorder. The tests follow values from native calls and from
 * the environment to wrapper properties and subscribers. They also check that native failures
 * reach OnError and how the native signal handler connects and disconnects as subscriptions and
 * Unwrap calls come and go.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Galsafen.Bridge.Tests;
using Galsafen.Concurrency;
using Galsafen.General.Message;
using Galsafen.General.Session;
using Galsafen.Progress;
using Xunit;
using static Galsafen.General.Tests.GeneralHost;

namespace Galsafen.General.Tests
{
    public class GeneralBridgeTests
    {
        [Fact]
        public void PackageDefinitionRefusesEveryFeatureAndHasNoValues()
        {
            IPackageDefinition package = PackageDefinition.typemap__Wrap(New(general_package_new));

            // A fresh package enables no feature, and every value getter returns null for this
            // key, including the int and double forms.
            Assert.False(package.IsFeatureEnabled(XvFeatureLookup.GetString(Feature.AcqAdjustdisplayUseAutocontrastByDefault)));
            Assert.Null(package.GetValue(XvFeatureLookup.GetString(Value.DevMaxCameraCount)));
            Assert.Null(package.GetValueAsInt(XvFeatureLookup.GetString(Value.DevMaxCameraCount)));
            Assert.Null(package.GetValueAsDouble(XvFeatureLookup.GetString(Value.DevMaxCameraCount)));
        }

        [Fact]
        public void SessionSettingsComeFromTheEnvironment()
        {
            // The session takes its settings when it is created, so LC_ALL can be cleared right
            // after and LangID still reflects the de_DE.UTF-8 locale. The first XDG_DATA_DIRS
            // entry becomes the common directory.
            Environment.SetEnvironmentVariable("XDG_DATA_DIRS", "/srv/common:/usr/share");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", "/home/tester/.config");
            Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
            ISessionSettings session = SessionSettings.typemap__Wrap(New(p => general_session_new(p, "Galsafen", "/opt/galsafen")));
            Environment.SetEnvironmentVariable("LC_ALL", null);

            Assert.Equal("/srv/common", session.CommonAppDataDirectory);
            Assert.Equal("/home/tester/.config", session.UserAppDataDirectory);
            Assert.Equal("Galsafen", session.ApplicationName);
            Assert.Equal("/opt/galsafen", session.ApplicationDirectory);
            Assert.Equal(1031u, session.LangID);
        }

        [Fact]
        public void TerminologyAnswersFromTheStringsItWasGiven()
        {
            IntPtr native = New(p => general_terminology_new(p, 1033));
            // Strings are keyed by section and name. LoadStdString finds a name only in its own
            // section and returns null otherwise, and LoadDictionary returns one section's whole
            // map.
            general_terminology_add(native, "AppComponents", "OK", "Okay");
            general_terminology_add(native, "AppComponents", "Cancel", "Abort");
            general_terminology_add(native, "Other", "OK", "Fine");
            IResourceTerminologyManager terminology = ResourceTerminologyManager.typemap__Wrap(native);

            Assert.Equal(1033u, terminology.GetLanguageId());
            Assert.Equal("Fine", terminology.LoadStdString("Other", "OK"));
            Assert.Null(terminology.LoadStdString("Other", "Cancel"));
            Assert.Equal(new Dictionary<string, string> { ["OK"] = "Okay", ["Cancel"] = "Abort" }, terminology.LoadDictionary("AppComponents"));
        }

        [Fact]
        public void ModalContextsAreEnteredAndLeftByDisposingTheScope()
        {
            IModalContextManager manager = ModalContextManager.typemap__Wrap(New(general_modal_new));
            var contexts = new Recorder<EModalContext>();
            using (manager.ModalContexts.Subscribe(contexts))
            {
                // Entering a scope publishes its context, and each disposal publishes the context
                // still in force. Disposing outer first leaves allowNothing from inner, and
                // disposing inner then leaves none, which gives the four values asserted below.
                IModalContextScope outer = manager.EnterModalContext(EModalContext.allowProgress);
                IModalContextScope inner = manager.EnterModalContext(EModalContext.allowNothing);
                outer.Dispose();
                inner.Dispose();
            }

            Assert.Equal(new[] { EModalContext.allowProgress, EModalContext.allowNothing, EModalContext.allowNothing, EModalContext.none }, contexts.Values.ToArray());
        }

        [Fact]
        public void RoutedMessagesArriveWithTheirData()
        {
            // The message data is a separately created native object, and the message carries the
            // very wrapper registered for it.
            IntPtr router = New(general_router_new), data = New(general_message_data_new);
            var messages = new Recorder<IMessage>();
            using (MessageRouter.typemap__Wrap(router).Messages.Subscribe(messages))
            {
                general_router_post(router, (int)MessageId.requestShowHelp, data);
            }

            IMessage message = Assert.Single(messages.Values);
            Assert.Equal(MessageId.requestShowHelp, message.MessageId);
            Assert.Same(MessageData.typemap__GetWrapper(data), message.MessageData);
        }

        [Fact]
        public void ProcessesArriveAndReportTheirProgress()
        {
            IntPtr monitor = New(general_monitor_new), native = New(p => general_process_new(p, "Export", 0, 1));
            var processes = new Recorder<IProgressSignaler>();
            var states = new Recorder<ProgressState>();
            using (ProcessMonitor.typemap__Wrap(monitor).Processes.Subscribe(processes))
            {
                // The process arrives through the monitor's stream, and its own progress stream is
                // subscribed only afterwards.
                general_monitor_start(monitor, native);
            }
            IProgressSignaler process = Assert.Single(processes.Values);
            using (process.ProgressState.Subscribe(states))
            {
                // A NaN remaining time reads back as a null RemainingSeconds.
                general_process_report(native, (int)EState.Running, "copying", 1.5, 40, double.NaN);
                // set_info publishes nothing by itself. Indices 0 to 3 fill AdditionalInfo1 to
                // AdditionalInfo4, which appear only in the next report.
                for (int i = 0; i < 4; i++)
                    general_process_set_info(native, i, "info " + (i + 1));
                general_process_report(native, (int)EState.Running, "copying", 3, 80, 0.75);
                process.Pause();
                process.Resume();
                // Pause and Resume each publish a state while Cancel publishes none, giving the
                // four states asserted below.
                process.Cancel();
            }

            Assert.False(process.CanCancel);
            Assert.True(process.CanPause);
            ProgressState first = states.Values[0];
            Assert.Equal(("Export", EState.Running, "copying", 1.5, 40.0, (double?)null), (first.Name, first.State, first.Activity, first.ElapsedSeconds, first.Value, first.RemainingSeconds));
            Assert.Null(first.AdditionalInfo1);
            ProgressState second = states.Values[1];
            Assert.Equal((0.75, "info 1", "info 2", "info 3", "info 4"), (second.RemainingSeconds, second.AdditionalInfo1, second.AdditionalInfo2, second.AdditionalInfo3, second.AdditionalInfo4));
            Assert.Equal(new[] { EState.Running, EState.Running, EState.Paused, EState.Resumed }, states.Values.ConvertAll(v => v.State).ToArray());
        }

        [Fact]
        public void NativeErrorReachesOnError()
        {
            IntPtr router = New(general_router_new);
            var messages = new Recorder<IMessage>();
            using (MessageRouter.typemap__Wrap(router).Messages.Subscribe(messages))
            {
                general_router_fail(router, "router stopped");
            }

            Assert.Equal("router stopped", messages.Error.Message);
        }

        [Fact]
        public void LastUnsubscribeDisconnectsAndUnwrapReconnectsOnlyWithSubscribers()
        {
            IntPtr native = New(general_modal_new), target = Block();
            IModalContextManager manager = ModalContextManager.typemap__Wrap(native);
            IDisposable first = manager.ModalContexts.Subscribe(new Recorder<EModalContext>());
            IDisposable second = ModalContextManager.typemap__Wrap(native).ModalContexts.Subscribe(new Recorder<EModalContext>());
            Assert.Equal(1, bridge_connected(native));

            // Unwrap copies the object into target while the handler stays connected. The last
            // Dispose disconnects it, and a later Unwrap with no subscribers leaves it
            // disconnected.
            ModalContextManager.typemap__Unwrap(manager, target);
            Assert.Equal(Marshal.ReadInt64(native), Marshal.ReadInt64(target));
            Assert.Equal(1, bridge_connected(native));
            first.Dispose();
            Assert.Equal(1, bridge_connected(native));
            second.Dispose();
            Assert.Equal(0, bridge_connected(native));
            ModalContextManager.typemap__Unwrap(manager, target);
            Assert.Equal(0, bridge_connected(native));
        }
    }
}
