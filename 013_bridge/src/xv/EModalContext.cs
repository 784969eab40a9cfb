// Native value type: xv::general::EModalContext, an int enum whose numbers the managed
// Galsafen.General.EModalContext keeps.
namespace xv.general
{
    internal enum EModalContext
    {
        none
    }
}
