/*
 * Wraps a device nosepiece. It maps the device states to NosepieceState (position options, current
 * position and action state), forwards position changes, and works out a few fixed flags at
 * construction. An FPGA drive type hides the full objective list. On a generic manual microscope
 * frame, an FPGA drive type also gives the user quick access to configuration.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    internal class Nosepiece : INosepiece
    {
        private readonly Xv.Device.INosepiece _nosepiece;

        public Nosepiece(Xv.Device.INosepiece nosepiece, FrameGroup? frameGroup)
        {
            _nosepiece = nosepiece ?? throw new ArgumentNullException(nameof(nosepiece));
            States = _nosepiece.States.Select(s => new NosepieceState(s.Position.Definition, s.Position.Value, s.ActionState));
            UserShouldHaveQuickAccessToConfiguration = frameGroup.HasValue && frameGroup.Value == FrameGroup.GenericManualMicroscope &&
                                                       _nosepiece.DriveType == DriveType.Fpga;
            // Packs the main ID into the high 16 bits and the sub ID into the low 16 bits. For
            // example, main 3 and sub 2 give 0x00030002.
            UnitId = ((uint)_nosepiece.UnitMainId << 16) | (uint)_nosepiece.UnitSubId;
        }

        public IObservable<NosepieceState> States { get; }

        public bool ShowAllObjectives => _nosepiece.DriveType != DriveType.Fpga;

        public uint UnitId { get; private set; }

        public bool UserShouldHaveQuickAccessToConfiguration { get; }

        public Task SetPositionAsync(int position)
        {
            return _nosepiece.SetPositionAsync(position);
        }
    }
}
