/*
 * Light manager: a state stream, synchronous setters for the active table and reflected or
 * transmitted light, and an awaitable settings dialog.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface ILightManager
    {
        IObservable<LightManagerState> States { get; }
        void SetActiveTableId(int tableId);
        void SetReflected(bool enable);
        void SetTransmitted(bool enable);
        Task ShowSettingsDialogAsync();
    }
}
