/*
 * Declares a stage object with no members beyond the integer ID it inherits.
 */
namespace Acq
{
    public interface IPolyMIA : IStageObject
    {
    }
}
