using System;
using System.IO;

namespace Enterprise.Tests
{
    /// <summary>
    /// The core stand-in (stubs/FeaturesBridge) for one test: a fresh settings file and log, named
    /// through the environment variables it reads on each call.
    /// </summary>
    public sealed class CoreStandIn : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N"));

        public CoreStandIn(params string[] settings)
        {
            Directory.CreateDirectory(_dir);
            SettingsPath = Path.Combine(_dir, "FeaturesBridge.ini");
            LogPath = Path.Combine(_dir, "FeaturesBridge.log");
            File.WriteAllLines(SettingsPath, settings);
            Environment.SetEnvironmentVariable("FEATURESBRIDGE_SETTINGS", SettingsPath);
            Environment.SetEnvironmentVariable("FEATURESBRIDGE_LOG", LogPath);
        }

        public string SettingsPath { get; }

        public string LogPath { get; }

        /// <summary>
        /// The lines the stand-in has logged so far, each "Name(arguments)".
        /// </summary>
        public string[] Log => File.Exists(LogPath) ? File.ReadAllLines(LogPath) : new string[0];

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("FEATURESBRIDGE_SETTINGS", null);
            Environment.SetEnvironmentVariable("FEATURESBRIDGE_LOG", null);
            Directory.Delete(_dir, true);
        }
    }
}
