/*
 * Adapts a device light manager to the application interface: device states are copied field by
 * field into LightManagerState values, and each setter forwards directly to the matching device
 * call.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xv.Device;
using ILightManager = Xv.Device.ILightManager;

namespace AppComponents.Models.Device
{
    public sealed class LightManager : AppComponents.Models.Device.ILightManager
    {
        #region DataMembers

        readonly Xv.Device.ILightManager _lightManager;

        #endregion //DataMembers

        #region Constructors

        public LightManager(Xv.Device.ILightManager lightManager)
        {
            _lightManager = lightManager ?? throw new ArgumentNullException(nameof(lightManager));
            // Replay(1).AutoConnect() shares one device subscription, started by the first
            // subscriber and never disconnected, and hands the latest state to later subscribers.
            States = _lightManager.States.Select(state => new LightManagerState(state.ActiveTableId, state.CanEnableEpi, state.CanEnableDia, state.Locked, state.EpiEnabled, state.DiaEnabled, state.Tables)).Replay(1).AutoConnect();
        }

        #endregion //Constructors

        #region Properties

        public IObservable<LightManagerState> States { get; }

        #endregion //Properties

        #region Methods

        public void SetActiveTableId(int tableId)
        {
            _lightManager.SelectTable(tableId);
        }

        public void SetReflected(bool enable)
        {
            // Reflected light maps to the device's Epi switch; SetTransmitted maps transmitted
            // light to Dia.
            _lightManager.EnableEpi(enable);
        }

        public void SetTransmitted(bool enable)
        {
            _lightManager.EnableDia(enable);
        }

        public Task ShowSettingsDialogAsync()
        {
            return _lightManager.ShowSettingsDialogAsync();
        }

        #endregion //Methods
    }
}
