/*
 * Returns the rule windows' display texts by key from a ResourceManager that is created on first
 * use and bound to this assembly's DisplayStringResources resources. Each property calls GetString
 * on every read and caches nothing, so a change to Culture takes effect on the next read. All
 * properties share the one manager and the one Culture.
 */
using System.Globalization;
using System.Resources;

namespace OLB_AliasesMgmt.WPF.Resources
{
    /// <summary>
    /// The texts of the rule windows and summaries; the option names are read by key through ResourceManager, read from DisplayStringResources.resx.
    /// </summary>
    internal static class DisplayStringResources
    {
        /// <summary>
        /// Null until ResourceManager is first read, then kept for the life of the process.
        /// </summary>
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // The base name must match the embedded resource name of the .resx. If it does
                    // not, the first GetString call throws MissingManifestResourceException
                    // instead of returning a text.
                    resourceMan = new ResourceManager("OLB_AliasesMgmt.WPF.Resources.DisplayStringResources", typeof(DisplayStringResources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// When this is null, GetString uses the thread's current UI culture. Setting it forces one
        /// language for every text of this class, and for nothing outside it.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property below reads the key that carries its own name. A key missing from the
        /// resources makes the property return null rather than throw, so the bound text is empty.
        /// </summary>
        internal static string RuleList_DescriptionConditionStart
        {
            get { return ResourceManager.GetString("RuleList_DescriptionConditionStart", Culture); }
        }

        internal static string RuleList_DescriptionCondition
        {
            get { return ResourceManager.GetString("RuleList_DescriptionCondition", Culture); }
        }

        internal static string RuleList_DescriptionConditionOperatorAny
        {
            get { return ResourceManager.GetString("RuleList_DescriptionConditionOperatorAny", Culture); }
        }

        internal static string RuleList_DescriptionConditionOperatorAnd
        {
            get { return ResourceManager.GetString("RuleList_DescriptionConditionOperatorAnd", Culture); }
        }

        internal static string RuleList_DescriptionActionStart
        {
            get { return ResourceManager.GetString("RuleList_DescriptionActionStart", Culture); }
        }

        internal static string RuleList_DescriptionActionPayeeRename
        {
            get { return ResourceManager.GetString("RuleList_DescriptionActionPayeeRename", Culture); }
        }

        internal static string RuleList_DescriptionActionCategorize
        {
            get { return ResourceManager.GetString("RuleList_DescriptionActionCategorize", Culture); }
        }

        internal static string RuleList_DataGridRuleNameHeader
        {
            get { return ResourceManager.GetString("RuleList_DataGridRuleNameHeader", Culture); }
        }

        internal static string RuleList_DataGridRuleDescriptionHeader
        {
            get { return ResourceManager.GetString("RuleList_DataGridRuleDescriptionHeader", Culture); }
        }

        internal static string RuleList_FIAccountFilterAllAccounts
        {
            get { return ResourceManager.GetString("RuleList_FIAccountFilterAllAccounts", Culture); }
        }

        internal static string RuleList_FIAccountFilterNone
        {
            get { return ResourceManager.GetString("RuleList_FIAccountFilterNone", Culture); }
        }

        internal static string RuleList_RuleForAccountLabel
        {
            get { return ResourceManager.GetString("RuleList_RuleForAccountLabel", Culture); }
        }

        internal static string RuleList_SplitButtonCaption
        {
            get { return ResourceManager.GetString("RuleList_SplitButtonCaption", Culture); }
        }

        internal static string RuleWindowTitle
        {
            get { return ResourceManager.GetString("RuleWindowTitle", Culture); }
        }

        internal static string AddRule_LabelRuleName
        {
            get { return ResourceManager.GetString("AddRule_LabelRuleName", Culture); }
        }

        internal static string AddRule_LabelWhen
        {
            get { return ResourceManager.GetString("AddRule_LabelWhen", Culture); }
        }

        internal static string AddRule_LabelDoThis
        {
            get { return ResourceManager.GetString("AddRule_LabelDoThis", Culture); }
        }

        internal static string RulesDetails_PayeeRenameLabel
        {
            get { return ResourceManager.GetString("RulesDetails_PayeeRenameLabel", Culture); }
        }

        /// <summary>
        /// The key is spelled exactly as the property is. Renaming one without the other makes the
        /// property return null.
        /// </summary>
        internal static string RulesDetails_CateogorizeLabel
        {
            get { return ResourceManager.GetString("RulesDetails_CateogorizeLabel", Culture); }
        }
    }
}
