using System.Xml.Serialization;

namespace OLB_AliasesMgmt.WPF.Model.Generated
{
    /// <summary>
    /// The transaction mapping rules that the core hands over and takes back, as XmlSerializer
    /// reads and writes them:
    /// &lt;TxnMappingRules&gt;&lt;TxnMappingRule RuleName="" Id=""&gt;&lt;Conditions&gt;&lt;Condition type=""
    /// operation="" value="" NextLogicalOperator="" /&gt;&lt;/Conditions&gt;&lt;Actions&gt;&lt;Action type=""
    /// value="" /&gt;&lt;/Actions&gt;&lt;/TxnMappingRule&gt;&lt;/TxnMappingRules&gt;
    /// </summary>
    public class TxnMappingRules
    {
        [XmlElement("TxnMappingRule")]
        public TxnMappingRulesTxnMappingRule[] Items { get; set; }
    }

    public class TxnMappingRulesTxnMappingRule
    {
        [XmlAttribute]
        public string RuleName { get; set; }

        [XmlAttribute]
        public string Id { get; set; }

        [XmlArrayItem("Condition", IsNullable = false)]
        public TxnMappingRulesTxnMappingRuleCondition[] Conditions { get; set; }

        [XmlArrayItem("Action", IsNullable = false)]
        public TxnMappingRulesTxnMappingRuleAction[] Actions { get; set; }
    }

    /// <summary>
    /// type is "Description" or "Payment"; operation is a description option's name.
    /// </summary>
    public class TxnMappingRulesTxnMappingRuleCondition
    {
        [XmlAttribute]
        public string type { get; set; }

        [XmlAttribute]
        public string operation { get; set; }

        [XmlAttribute]
        public string value { get; set; }

        [XmlAttribute]
        public string NextLogicalOperator { get; set; }
    }

    /// <summary>
    /// type is "Rename" or "Categorize".
    /// </summary>
    public class TxnMappingRulesTxnMappingRuleAction
    {
        [XmlAttribute]
        public string type { get; set; }

        [XmlAttribute]
        public string value { get; set; }
    }
}
