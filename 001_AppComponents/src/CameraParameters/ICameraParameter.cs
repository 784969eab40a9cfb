/*
 * Typed views of one camera parameter. The single-type form streams values and existence and sets
 * values asynchronously. The two-type form also streams its definition, both alone and paired with
 * the value, so subscribers see each value together with the constraints it was read under.
 */
using System;
using System.Threading.Tasks;
using ValueTuple2 = System.ValueTuple<int, int>;

namespace AppComponents.CameraParameters
{
    public interface ICameraParameter<TValue, TDefinition> : ICameraParameter<TValue>
        where TDefinition : IDefinition
    {
        IObservable<(TValue Value, TDefinition Definition)> Changes { get; }
        IObservable<TDefinition> Definitions { get; }
    }
    // ReSharper disable once InconsistentNaming
    public interface ICameraParameter<TValue> : ICameraParameter
    {
        CameraParameterId Id { get; }
        IObservable<TValue> Values { get; }
        Task SetAsync(TValue value);
        IObservable<bool> IsExistings { get; }
    }
}
