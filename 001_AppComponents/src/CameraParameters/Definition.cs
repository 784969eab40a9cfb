/*
 * Maps the runtime type of a parameter definition to one of the generic definition classes
 * Discrete, SteppedRange, AperiodicRange or Range, closed over the parameter's value type. It also
 * builds instances through a one-argument constructor. GetType tries the list shape first and then
 * the range shape, reading only public member names by reflection, and throws when neither fits.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace AppComponents.CameraParameters
{
    class Definition
    {
        /// <summary>
        /// TDefinition needs a public constructor that accepts the incoming object; Activator
        /// throws if no constructor matches.
        /// </summary>
        internal static TDefinition Create<TDefinition, TValue>(object incomingDefinition)
        {
            return (TDefinition)Activator.CreateInstance(typeof(TDefinition), incomingDefinition);
        }

        internal static Type GetType(Type definitionPropertyType, Type valueType)
        {
            // GetListType returns null only for types that are not IReadOnlyList, so only those
            // reach GetRangeType; a list with an unmatched element type throws instead of falling
            // through.
            var type = GetListType(definitionPropertyType, valueType)
                ?? GetRangeType(definitionPropertyType, valueType);
            if (type != null)
                return type;

            throw new Exception(
                $"Unsupported definition type {definitionPropertyType}.");
        }

        private static Type GetListType(Type definitionPropertyType, Type valueType)
        {
            // Only a property typed exactly as IReadOnlyList<> qualifies; a List<> or array
            // property is treated as a range candidate.
            if (!definitionPropertyType.IsGenericType || definitionPropertyType.GetGenericTypeDefinition() != typeof(IReadOnlyList<>))
                return null;

            var genericTypeArguments = definitionPropertyType.GetGenericArguments();
            if (genericTypeArguments[0] == valueType)
                return typeof(Discrete<>).MakeGenericType(valueType);

            // Example: IReadOnlyList<Tuple<int,string>> with value type int gives
            // Discrete<int,string>, and the tuple's first type must equal the value type.
            if (genericTypeArguments[0].IsGenericType && genericTypeArguments[0].GetGenericTypeDefinition() == typeof(Tuple<,>))
            {
                var tupleTypeArguments = genericTypeArguments[0].GetGenericArguments();
                if (tupleTypeArguments[0] != valueType)
                    throw new Exception("Invalid tuple type in parameter definition.");

                return typeof(Discrete<,>).MakeGenericType(valueType, tupleTypeArguments[1]);
            }

            throw new Exception("Invalid type in parameter definition.");
        }

        private static Type GetRangeType(Type definitionPropertyType, Type valueType)
        {
            var properties = definitionPropertyType.GetProperties().ToList();
            var max = properties.SingleOrDefault(p => p.Name == "Maximum");
            var min = properties.SingleOrDefault(p => p.Name == "Minimum");
            if (max == null && min == null)
                return null;

            if (max == null || min == null)
                throw new Exception(
                    $"Parameter definition type {definitionPropertyType} does one of Minimum and Maximum but not both.");

            // A Stepping property takes precedence over any aperiodic methods.
            if (properties.SingleOrDefault(p => p.Name == nameof(ISteppedRange<int>.Stepping)) != null)
                return typeof(SteppedRange<>).MakeGenericType(valueType);

            var methods = definitionPropertyType.GetMethods();
            // SingleOrDefault throws if a name is overloaded, so each of these methods must appear
            // exactly once.
            var getNearest = methods.SingleOrDefault(m => m.Name == nameof(IAperiodicRange<int>.GetNearest));
            var getNext = methods.SingleOrDefault(m => m.Name == nameof(IAperiodicRange<int>.GetNext));
            var getPrevoius = methods.SingleOrDefault(m => m.Name == nameof(IAperiodicRange<int>.GetPrevious));
            if (getNearest != null || getNext != null || getPrevoius != null)
            {
                // Either all three methods exist or none do; with none, only Minimum and Maximum
                // remain, and Range is chosen.
                if (getNearest == null || getNext == null || getPrevoius == null)
                    throw new Exception(
                        $"Parameter definition type {definitionPropertyType} contains partial methods for AperiodicRange.");

                return typeof(AperiodicRange<>).MakeGenericType(valueType);
            }

            return typeof(Range<>).MakeGenericType(valueType);
        }
    }
}
