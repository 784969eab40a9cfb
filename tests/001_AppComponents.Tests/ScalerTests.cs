/*
 * Checks Scaler.AutoScale on two cases: 1500 mm becomes 1.5 m, and 0.002 m, below one metre,
 * becomes 2 mm; values are compared to nine decimal places.
 */
using AppComponents.Util;
using UnitsNet;
using UnitsNet.Units;
using Xunit;

namespace AppComponents.Tests
{
    public class ScalerTests
    {
        [Fact]
        public void AutoScalePicksTheLargestUnitThatKeepsTheValueAtLeastOne()
        {
            var down = Scaler.AutoScale(Length.FromMillimeters(1500), ScalingOrder.Meter);
            Assert.Equal(LengthUnit.Meter, down.Unit);
            Assert.Equal(1.5, (double)down.Value, 9);

            var up = Scaler.AutoScale(Length.FromMeters(0.002), ScalingOrder.Meter);
            Assert.Equal(LengthUnit.Millimeter, up.Unit);
            Assert.Equal(2, (double)up.Value, 9);
        }
    }
}
