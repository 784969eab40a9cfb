/*
 * Declares an enum with no members; default(UnitSizeMode) is the unnamed value zero.
 */
namespace AppComponents.Models.Common
{
    public enum UnitSizeMode
    {
    }
}
