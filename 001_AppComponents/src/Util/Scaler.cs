/*
 * Rescales a UnitsNet quantity along a caller-supplied unit list so that its magnitude lands at or
 * above 1. Values below 1 move to higher list indices. Other values move to lower indices for as
 * long as they stay at or above 1. Units missing from the list, and any exception during
 * conversion, return the input unchanged.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnitsNet;

namespace AppComponents.Util
{
    public static class Scaler
    {
        public static IQuantity AutoScale([NotNull] IQuantity quantity, [NotNull] IReadOnlyList<Enum> scalingOrder)
        {
            if (scalingOrder == null || scalingOrder.Count < 2)
                throw new ArgumentException(nameof(scalingOrder));
            try
            {
                var index = GetIndex(quantity.Unit, scalingOrder);

                // With the list [Meter, Millimeter, Micrometer], 2500 µm steps down to 2.5 mm and
                // stops there, because 0.0025 m is below 1. In the other direction, 0.5 m steps up
                // to 500 mm. Zero never reaches 1, so it ends in the last unit.
                var scaledQuantity = index < 0
                        ? quantity
                        : Math.Abs((double)quantity.Value) < 1
                          ? AutoScaleUp(quantity, scalingOrder, index) ?? quantity
                          : AutoScaleDown(quantity, scalingOrder, index) ?? quantity;
                return scaledQuantity;
            }
            catch (Exception)
            {
                // ignored
            }

            return quantity;
        }

        private static IQuantity? AutoScaleDown(IQuantity quantity, IReadOnlyList<Enum> scalingOrder, int index)
        {
            IQuantity? lastGoodQuantity = quantity;
            while (--index >= 0)
            {
                var converted = quantity.ToUnit(scalingOrder[index]);
                if (Math.Abs((double)converted.Value) >= 1)
                    lastGoodQuantity = converted;
                else
                {
                    break;
                }
            }

            return lastGoodQuantity;
        }

        private static IQuantity? AutoScaleUp(IQuantity quantity, IReadOnlyList<Enum> scalingOrder, int index)
        {
            IQuantity? lastGoodQuantity = quantity;
            // Each step converts from the original quantity. If no unit reaches 1, the last unit
            // in the list is returned.
            while (++index < scalingOrder.Count && Math.Abs((double)lastGoodQuantity.Value) < 1)
                lastGoodQuantity = quantity.ToUnit(scalingOrder[index]);
            return lastGoodQuantity;
        }

        private static int GetIndex(Enum current, IReadOnlyList<Enum> list)
        {
            for (var index = 0; index < list.Count; index++)
            {
                var item = list[index];
                if (item.Equals(current))
                    return index;
            }

            return -1;
        }
    }
}
