/*
 * Optional value; for unconstrained T, T? does not wrap value types.
 */
namespace AppComponents.Util
{
    public interface IOptional<T>
    {
        bool HasValue { get; }
        T? Value { get; }
    }
}
