/*
 * Checks that EX_Support.ParseIsSupport, given platform info parsed from inline JSON, is true only
 * for a component that is listed in DefinePackage with IsSupport true.
 */
using Xunit;

namespace DCv2.Tests
{
    public class WelcomeSupportTests
    {
        [Fact]
        public void ParseIsSupport_ReadsTheComponentsEntryInThePackageList()
        {
            EX_Support support = new EX_Support(EX_JSON.JSONDeSerializer<Struct_PlatformInfo>(
                "{\"PackageData\":{\"DefinePackage\":[{\"Component\":\"Sound Tune\",\"IsSupport\":true},{\"Component\":\"System Diagnosis\",\"IsSupport\":false}]}}"));

            Assert.True(support.ParseIsSupport("Sound Tune"));
            Assert.False(support.ParseIsSupport("System Diagnosis"));
            // A component that is not listed gives false.
            Assert.False(support.ParseIsSupport("Smart Image Finder"));
        }

        [Fact]
        public void ParseIsSupport_IsFalseWithoutAPackageList()
        {
            // When PackageData has no DefinePackage list, the answer is false rather than an
            // error.
            EX_Support support = new EX_Support(EX_JSON.JSONDeSerializer<Struct_PlatformInfo>("{\"PackageData\":{\"Mode\":\"Normal\"}}"));

            Assert.False(support.ParseIsSupport("Sound Tune"));
        }
    }
}
