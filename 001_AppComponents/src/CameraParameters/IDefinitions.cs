/*
 * Definition contracts describing the allowed values of a camera parameter. These are discrete
 * lists, optionally pairing each value with an info object, plain min/max ranges, stepped ranges,
 * and aperiodic ranges navigated by nearest, next and previous lookups. Range values must be
 * structs, so the aperiodic lookups can return nullable results.
 */
using System.Collections.Generic;
using System;
using ValueTuple2 = System.ValueTuple<int, int>;

namespace AppComponents.CameraParameters
{

    public interface IDiscrete<TValue, TInfo> : IDiscrete<TValue>
    {
        /// <summary>
        /// Gives each allowed value together with its info.
        /// </summary>
        IReadOnlyList<(TValue Value, TInfo Info)> Infos { get; }
    }
    public interface IDiscrete<TValue> : IDefinition<TValue>
    {
        IReadOnlyList<TValue> Values { get; }
    }
    public interface IRange<TValue> : IDefinition<TValue>
        where TValue : struct
    {
        TValue Max { get; }
        TValue Min { get; }
    }
    public interface IAperiodicRange<TValue> : IRange<TValue>
        where TValue : struct
    {
        TValue GetNearest(TValue value);
        /// <summary>
        /// Nullable, so a call can yield no neighbouring value.
        /// </summary>
        TValue? GetNext(TValue value);
        TValue? GetPrevious(TValue value);
    }
    public interface ISteppedRange<TValue> : IRange<TValue>
        where TValue : struct
    {
        TValue Stepping { get; }
    }
}

namespace AppComponents.CameraParameters
{
    public interface IDefinition
    {
    }

    public interface IDefinition<TValue> : IDefinition
    {
    }

    /// <summary>
    /// Untyped base of every camera parameter, carrying only its id and existence stream.
    /// </summary>
    public interface ICameraParameter
    {
        CameraParameterId Id { get; }
        IObservable<bool> IsExistings { get; }
    }
}
