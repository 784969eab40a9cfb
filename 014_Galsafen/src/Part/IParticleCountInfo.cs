/*
 * A particle count snapshot whose total is unsigned, so it can never be negative.
 */
namespace Galsafen.Part
{
    public interface IParticleCountInfo
    {
        uint totalCount { get; }
    }
}
