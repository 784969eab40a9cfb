/*
 * Turns the manual MIA controller's AutoAlign value into a stream of switch states and forwards
 * SetAutoAlign to that controller; a change shows up in States only once ParameterDefinitions
 * reports it.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Galsafen.Acquisition;
using AppComponents.Models.Common;
using Xv;

namespace AppComponents.Models.Acquisition
{
    public class AutoAlignSwitch : IAutoAlignSwitch
    {
        public AutoAlignSwitch(IAcquisitionProcessManager processManager)
        {
            IManualMiaParameterController controller = processManager?.GetManualMIAParameterController();
            if (controller == null)
            {
                throw new ArgumentException("ManualMIAParameterController is null", nameof(processManager));
            }
            this._manualMiaParameterController = controller;

            // Equal consecutive flags are dropped, the first state argument is always true, and
            // Replay(1).AutoConnect(1) connects at the first subscriber and replays the latest
            // state to later ones.
            States = this._manualMiaParameterController.ParameterDefinitions.Select(s => s.AutoAlign.Value)
                .DistinctUntilChanged()
                .Select(isAutoAlign => new AutoAlignSwitchState(true, isAutoAlign))
                .Replay(1)
                .AutoConnect(1);
        }

        public IObservable<AutoAlignSwitchState> States { get; }

        public void SetAutoAlign(bool align)
        {
            _manualMiaParameterController.SetAutoAlign(align);
        }

        private readonly IManualMiaParameterController _manualMiaParameterController;
    }
}
