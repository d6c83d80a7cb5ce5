/*
 * Reads the option counts from the RuleStaticData resources through a ResourceManager that is
 * created on first use and then reused. The lookup uses Culture, and a null Culture means the
 * current UI culture.
 */
using System.Globalization;
using System.Resources;

namespace OLB_AliasesMgmt.WPF.Resources
{
    /// <summary>
    /// How many description and action options DisplayStringResources holds, read from RuleStaticData.resx.
    /// </summary>
    internal static class RuleStaticData
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("OLB_AliasesMgmt.WPF.Resources.RuleStaticData", typeof(RuleStaticData).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// The counts come back as strings, so a caller must parse them. A missing key yields null,
        /// which int.Parse rejects.
        /// </summary>
        internal static string DescriptionRuleOptionsCount
        {
            get { return ResourceManager.GetString("DescriptionRuleOptionsCount", Culture); }
        }

        internal static string ActionOptionsCount
        {
            get { return ResourceManager.GetString("ActionOptionsCount", Culture); }
        }
    }
}
