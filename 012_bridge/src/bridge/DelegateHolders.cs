// Delegate types of the native signals' next-value callbacks, one per signal link kind; each takes
// the native value that the signal carries.
namespace bridge.u
{
    internal static class WizardStepsSignal
    {
        public unsafe delegate void Delegate(std.NativeBlock24H* A_0);
    }
}

namespace bridge.v
{
    internal static class ParticleCountInfoSignal
    {
        public delegate void Delegate(part.ParticleCountInfo A_0);
    }
}
