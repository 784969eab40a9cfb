/*
 * Tests the managed wrappers of the native particle objects built through PartHost. Wizards, steps
 * and result managers are created natively into shared_ptr blocks in host memory, wrapped through
 * their typemaps, and observed with a Recorder. The tests follow values from native setters to
 * subscribers and a native failure to OnError. They also check how long the native signal handler
 * stays connected while any wrapper of the same object still has subscriptions.
 */
using System;
using System.Collections.Generic;
using Galsafen.Bridge.Tests;
using Xunit;
using static Galsafen.Part.Tests.PartHost;

namespace Galsafen.Part.Tests
{
    public class PartBridgeTests
    {
        [Fact]
        public void WizardStepsArriveAsTheWrappersOfTheNativeSteps()
        {
            IntPtr native = New(part_wizard_new), first = New(part_step_new), second = New(part_step_new);
            IWizard wizard = Wizard.typemap__Wrap(native);
            var steps = new Recorder<IReadOnlyList<IWizardStep>>();
            using (wizard.WizardSteps.Subscribe(steps))
            {
                SetSteps(native, first, second);
                SetSteps(native, second);
            }

            Assert.Equal(2, steps.Values.Count);
            // Step lists arrive as the wrappers registered for the native steps. The second list
            // reuses the same wrapper object for second, not a new one.
            Assert.Equal(new[] { WizardStep.typemap__GetWrapper(first), WizardStep.typemap__GetWrapper(second) }, steps.Values[0]);
            Assert.Same(steps.Values[0][1], Assert.Single(steps.Values[1]));
        }

        [Fact]
        public void ParticleCountFollowsTheNativeResults()
        {
            IntPtr native = New(part_results_new);
            var counts = new Recorder<IParticleCountInfo>();
            using (ResultManager.typemap__Wrap(native).ParticleCountInfo.Subscribe(counts))
            {
                part_results_set_count(native, 42);
                part_results_set_count(native, 7);
            }

            // Each count set while subscribed arrives, in order.
            Assert.Equal(new uint[] { 42, 7 }, counts.Values.ConvertAll(c => c.totalCount));
        }

        [Fact]
        public void NativeErrorReachesOnError()
        {
            IntPtr native = New(part_results_new);
            var counts = new Recorder<IParticleCountInfo>();
            using (ResultManager.typemap__Wrap(native).ParticleCountInfo.Subscribe(counts))
            {
                part_results_fail(native, "image analysis failed");
            }

            Assert.Equal("image analysis failed", counts.Error.Message);
        }

        [Fact]
        public void HandlerStaysConnectedWhileAnyWrapperOfTheObjectHasSubscribers()
        {
            IntPtr native = New(part_results_new), target = Block(1);
            IResultManager results = ResultManager.typemap__Wrap(native);
            var first = new Recorder<IParticleCountInfo>();
            var second = new Recorder<IParticleCountInfo>();
            IDisposable firstSubscription = results.ParticleCountInfo.Subscribe(first);
            // a second wrapper of the same native object shares the connected handler
            IDisposable secondSubscription = ResultManager.typemap__Wrap(native).ParticleCountInfo.Subscribe(second);
            Assert.Equal(1, bridge_connected(native));

            // Unwrap writes the wrapped object into target, whose first eight bytes then equal the
            // original's, and the handler stays connected.
            ResultManager.typemap__Unwrap(results, target);
            Assert.Equal(System.Runtime.InteropServices.Marshal.ReadInt64(native), System.Runtime.InteropServices.Marshal.ReadInt64(target));
            Assert.Equal(1, bridge_connected(native));

            // With first gone, the handler stays connected because the second wrapper still has a
            // subscriber, so the count 3 reaches only second.
            firstSubscription.Dispose();
            part_results_set_count(native, 3);
            Assert.Equal(1, bridge_connected(native));
            // After the last subscription goes, the handler disconnects, the count 4 reaches no
            // one, and a later Unwrap does not reconnect it.
            secondSubscription.Dispose();
            Assert.Equal(0, bridge_connected(native));
            part_results_set_count(native, 4);
            ResultManager.typemap__Unwrap(results, target);
            Assert.Equal(0, bridge_connected(native));

            Assert.Empty(first.Values);
            Assert.Equal(3u, Assert.Single(second.Values).totalCount);
        }
    }
}
