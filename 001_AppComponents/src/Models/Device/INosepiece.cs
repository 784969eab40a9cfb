/*
 * Nosepiece: a state stream, plain flags and a unit id read without subscribing, and an awaitable
 * integer position setter.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface INosepiece
    {
        IObservable<NosepieceState> States { get; }
        bool ShowAllObjectives { get; }
        uint UnitId { get; }
        bool UserShouldHaveQuickAccessToConfiguration { get; }
        Task SetPositionAsync(int position);
    }
}
