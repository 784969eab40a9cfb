/*
 * Common base of the items IPositionList streams, each carrying an integer ID.
 */
namespace Acq
{
    public interface IStageObject
    {
        int ID { get; }
    }
}
