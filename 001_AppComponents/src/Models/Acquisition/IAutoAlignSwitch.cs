/*
 * Auto-align control as an observable stream of switch states plus a synchronous on/off setter.
 */
using System;
using Galsafen.Acquisition;
using AppComponents.Models.Common;
using Xv;

namespace AppComponents.Models.Acquisition
{
    public interface IAutoAlignSwitch
    {
        IObservable<AutoAlignSwitchState> States { get; }
        void SetAutoAlign(bool align);
    }
}
