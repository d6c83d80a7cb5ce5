/*
 * Runs rule add, edit and delete through ProxyQBOLB against a rules file seeded with one rule,
 * then reads the file back to see what the core kept. Each test gets its own temporary folder,
 * which the constructor fills and Dispose removes. The QBONLI32_* environment variables tell the
 * core where its files are.
 */
using System;
using System.IO;
using System.Linq;
using ManagedCommon.Utils;
using OLB_Alias;
using OLB_AliasesMgmt.WPF.Model.Generated;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// 004's rule changes through ProxyQBOLB to the QBONLI32.DLL stand-in (stubs/QBONLI32), whose
    /// rules file is fresh per test. RuleModel and the repository hold WPF's ListCollectionView and
    /// do not load under Mono, so the packets are built here the way RuleModel builds them.
    /// </summary>
    public class OLBAliasesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh GUID-named folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "olb-" + Guid.NewGuid().ToString("N"));
        private readonly string _rules;

        public OLBAliasesTests()
        {
            Directory.CreateDirectory(_dir);
            _rules = Path.Combine(_dir, "rules.xml");
            // The seed is a single rule, "Rent", with Id 7, which the later tests edit, delete or
            // expect to be left untouched.
            File.WriteAllText(_rules, "<TxnMappingRules>\n<TxnMappingRule RuleName=\"Rent\" Id=\"7\"><Conditions><Condition type=\"Description\" operation=\"CONTAINS\" value=\"RENT\" NextLogicalOperator=\"OR\" /></Conditions><Actions><Action type=\"Rename\" value=\"Landlord\" /></Actions></TxnMappingRule>\n</TxnMappingRules>\n");
            // Set per process, so these must be cleared in Dispose or the next test class would
            // see them.
            Environment.SetEnvironmentVariable("QBONLI32_RULES", _rules);
            Environment.SetEnvironmentVariable("QBONLI32_LOG", Path.Combine(_dir, "log.txt"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBONLI32_RULES", null);
            Environment.SetEnvironmentVariable("QBONLI32_LOG", null);
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Builds one rule with two conditions and two actions; only the name and Id vary, so each
        /// test can target a rule by Id.
        /// </summary>
        private static string Packet(string name, string id)
        {
            var rule = new TxnMappingRulesTxnMappingRule
            {
                RuleName = name,
                Id = id,
                Conditions = new[]
                {
                    new TxnMappingRulesTxnMappingRuleCondition { type = "Description", operation = "CONTAINS", value = "ACME", NextLogicalOperator = "OR" },
                    new TxnMappingRulesTxnMappingRuleCondition { type = "Payment", operation = "EQUALS", value = "12.50", NextLogicalOperator = "OR" }
                },
                Actions = new[]
                {
                    new TxnMappingRulesTxnMappingRuleAction { type = "Rename", value = "Acme" },
                    new TxnMappingRulesTxnMappingRuleAction { type = "Categorize", value = "Office" }
                }
            };
            string xml = XmlParser.GetXmlPacket(new TxnMappingRules { Items = new[] { rule } });
            // Removes the XML declaration that GetXmlPacket adds, so the packet starts at the root
            // element.
            return xml.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", "");
        }

        private TxnMappingRulesTxnMappingRule[] Kept()
        {
            // A rules file with no rule elements deserializes with Items null, so the test
            // compares against an empty array instead.
            return XmlParser.GetXmlDeserializedObject<TxnMappingRules>(File.ReadAllText(_rules)).Items ?? new TxnMappingRulesTxnMappingRule[0];
        }

        [Fact]
        public void AddedRuleGetsAnIdAndEditAndDeleteFindRulesById()
        {
            var proxy = new ProxyQBOLB();

            // The placeholder Id asks the core to assign one. The seed holds 7, and the new rule
            // comes back as 8.
            Assert.True(proxy.SaveAliases(Packet("Acme", "ABM_ALIAS_ID_REPLACE_TAG")));
            var added = Kept().Single(r => r.RuleName == "Acme");
            Assert.Equal("8", added.Id);
            Assert.Equal(new[] { "Description:CONTAINS:ACME", "Payment:EQUALS:12.50" }, added.Conditions.Select(c => c.type + ":" + c.operation + ":" + c.value));
            Assert.Equal(new[] { "Rename:Acme", "Categorize:Office" }, added.Actions.Select(a => a.type + ":" + a.value));

            Assert.True(proxy.EditSaveAlias(Packet("Acme Corp", "8")));
            // The packet names "Rent" with Id 7 but carries Acme's conditions, so the delete must
            // match on Id alone.
            Assert.True(proxy.DeleteAlias(Packet("Rent", "7")));
            Assert.Equal(new[] { "8:Acme Corp" }, Kept().Select(r => r.Id + ":" + r.RuleName));
        }

        [Fact]
        public void FailedCommandLeavesTheRulesAndKeepsTheCoresErrorText()
        {
            var proxy = new ProxyQBOLB();

            // Id 99 matches no rule. The call returns false, the error text names the Id, and the
            // file still holds only the seed.
            Assert.False(proxy.EditSaveAlias(Packet("Acme", "99")));
            Assert.Contains("99", proxy.GetLastError());
            Assert.Equal(new[] { "7:Rent" }, Kept().Select(r => r.Id + ":" + r.RuleName));
        }
    }
}
