/*
 * A marker interface with no members; implementers only need to declare it.
 */
namespace Galsafen.General.Message
{
    public interface IMessageData
    {
    }
}
