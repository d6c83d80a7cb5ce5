using QBFormNavBar.Model;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// 015 QBFormNavBar: the ribbons and their descriptors expose System.Windows.Visibility and do not
    /// load under Mono; what loads is the bridge to the core.
    /// </summary>
    public class FormNavBarTests
    {
        [Fact]
        public void ReceivePaymentReadsTheBounceCheckSwitchFromTheCore()
        {
            using (var core = new CoreStandIn("MISC/DISABLEBOUNCECHECK=1"))
            {
                Assert.Equal(1, FormsFeaturesBridge.GetQBDataPrivateProfileInt("MISC", "DISABLEBOUNCECHECK"));
                Assert.Equal(0, FormsFeaturesBridge.GetQBDataPrivateProfileInt("MISC", "OTHER"));
                Assert.Equal(new[] { "GetQBDataPrivateProfileInt(MISC, DISABLEBOUNCECHECK) = 1", "GetQBDataPrivateProfileInt(MISC, OTHER) = 0" }, core.Log);
            }
        }
    }
}
