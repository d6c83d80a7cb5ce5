/*
 * Checks two shared helpers: the XML serializer's packet format and round trip, and how
 * QBEnvironment reads base URLs from its key=value settings file beside the assembly.
 */
using System.IO;
using System.Xml.Serialization;
using ManagedCommon.Utils;
using Xunit;
using Env = ManagedCommon.QBEnvironment.QBEnvironment;

// Tests share files beside the assemblies (the environment settings, the HomeBase folder).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Enterprise.Tests
{
    /// <summary>
    /// XmlSerializer needs a public type with public fields; Name is written as an attribute and
    /// Text as a child element.
    /// </summary>
    public class Rule
    {
        [XmlAttribute] public string Name;
        public string Text;
    }

    public class ManagedCommonTests
    {
        /// <summary>
        /// Points at the folder of the assembly that defines QBEnvironment, which is where
        /// CreateQBEnvironment looks for the file.
        /// </summary>
        internal static readonly string SettingsPath =
            Path.Combine(Path.GetDirectoryName(typeof(Env).Assembly.Location), Env.SettingsFileName);

        [Fact]
        public void XmlPacketIsUtf8AndRoundTrips()
        {
            string packet = XmlParser.GetXmlPacket(new Rule { Name = "Fee", Text = "Bank fee é" });

            // The packet must declare UTF-8, and the é in Text must come back unchanged.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", packet);
            Rule back = XmlParser.GetXmlDeserializedObject<Rule>(packet);
            Assert.Equal("Fee", back.Name);
            Assert.Equal("Bank fee é", back.Text);
        }

        [Fact]
        public void EnvironmentComesFromTheSettingsFile()
        {
            // With no settings file, CreateQBEnvironment returns null rather than an empty
            // environment.
            File.Delete(SettingsPath);
            Assert.Null(Env.CreateQBEnvironment());

            // One key has a value, one is present but empty, and InProdRegEnv is absent; each
            // missing or empty value reads back as "".
            File.WriteAllText(SettingsPath, "IUS=http://127.0.0.1:8111\nOrderChecks=\n");
            try
            {
                Env env = Env.CreateQBEnvironment();
                Assert.Equal("http://127.0.0.1:8111", env.ReadBaseURLForKey("IUS"));
                Assert.Equal("", env.ReadBaseURLForKey("OrderChecks"));
                Assert.Equal("", env.ReadBaseURLForKey("InProdRegEnv"));
            }
            finally
            {
                File.Delete(SettingsPath);
            }
        }
    }
}
