/*
 * Checks that XvFeatureLookup.GetString maps both a Feature member and a Value member to their
 * native key strings.
 */
using Galsafen.General.Session;
using Xunit;

namespace Galsafen.Tests
{
    public class XvFeatureLookupTests
    {
        [Fact]
        public void GetString_GivesTheNativeKeyOfAFeatureAndOfAValue()
        {
            Assert.Equal("ACQ_CAMERA_CLIPPING", XvFeatureLookup.GetString(Feature.AcqCameraClipping));
            Assert.Equal("VALUE_DEV_WIZ_SHADING_REQUIREMENT", XvFeatureLookup.GetString(Value.DevWizardShadingRequirement));
        }
    }
}
