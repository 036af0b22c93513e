/*
 * Tests RegistrySettings against a scratch key under HKEY_CURRENT_USER, checking reads, writes and
 * fallbacks by inspecting the registry directly. Each test gets its own key name, and Dispose
 * removes the whole tree. The helpers take '/'-separated paths relative to that key and convert
 * them to registry backslashes.
 */
using Microsoft.Win32;
using System;
using Xunit;

namespace eSync.Tests
{
    public class RegistrySettingsTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form is 32 hex digits without hyphens; xUnit builds a new instance per
        /// test, so no two tests share a key.
        /// </summary>
        private readonly string testKey = "Software/eSyncTests-" + Guid.NewGuid().ToString("N");

        public void Dispose()
        {
            // Passing false stops DeleteSubKeyTree throwing when a test never created the key.
            Registry.CurrentUser.DeleteSubKeyTree(testKey.Replace('/', '\\'), false);
        }

        private RegistryKey CreateKey(string relativePath)
        {
            return Registry.CurrentUser.CreateSubKey((testKey + "/" + relativePath).Replace('/', '\\'));
        }

        private RegistryKey OpenKey(string relativePath)
        {
            return Registry.CurrentUser.OpenSubKey((testKey + "/" + relativePath).Replace('/', '\\'));
        }

        [Fact]
        public void ReadsIntStringAndBoolFromSection()
        {
            RegistryKey window = CreateKey("App/Window");
            window.SetValue("Width", 640);
            window.SetValue("Title", "Main");
            window.SetValue("Maximized", "True");

            // Even with leading and trailing slashes added, the path must reach the key CreateKey
            // made.
            RegistrySettings settings = new RegistrySettings(Registry.CurrentUser, "/" + testKey + "/App/");

            Assert.Equal(640, settings.ReadValue("Window", "Width", 0));
            Assert.Equal("Main", settings.ReadValue("Window", "Title", "none"));
            Assert.True(settings.ReadValue("Window", "Maximized", false));
        }

        [Fact]
        public void WritesIntStringAndBoolCreatingThePath()
        {
            RegistrySettings settings = new RegistrySettings(Registry.CurrentUser, "/" + testKey + "/App/");

            Assert.True(settings.WriteValue("Window", "Width", 640));
            Assert.True(settings.WriteValue("Window", "Title", "Main"));
            Assert.True(settings.WriteValue("Window", "Maximized", true));

            RegistryKey window = OpenKey("App/Window");
            Assert.Equal(640, window.GetValue("Width"));
            Assert.Equal("Main", window.GetValue("Title"));
            // The bool is expected as the string "True", the same text the read test stores for
            // Maximized.
            Assert.Equal("True", window.GetValue("Maximized"));
        }

        [Fact]
        public void MissingPathSectionOrValueGivesTheDefault()
        {
            CreateKey("App/Window").SetValue("Width", 640);

            // Each assertion misses at a different level: the path key, the section key, then the
            // value itself.
            Assert.Equal(7, new RegistrySettings(Registry.CurrentUser, testKey + "/Missing").ReadValue("Window", "Width", 7));
            RegistrySettings settings = new RegistrySettings(Registry.CurrentUser, testKey + "/App");
            Assert.Equal("none", settings.ReadValue("Dialog", "Width", "none"));
            Assert.True(settings.ReadValue("Window", "Maximized", true));
        }

        [Fact]
        public void TextThatDoesNotParseKeepsTheDefault()
        {
            RegistryKey window = CreateKey("App/Window");
            window.SetValue("Width", "abc");
            // Neither "abc" as an int nor "1" as a bool is expected to parse, so both reads return
            // their defaults.
            window.SetValue("Maximized", "1");

            RegistrySettings settings = new RegistrySettings(Registry.CurrentUser, testKey + "/App");

            Assert.Equal(7, settings.ReadValue("Window", "Width", 7));
            Assert.False(settings.ReadValue("Window", "Maximized", false));
        }

        [Fact]
        public void EmptySectionReadsAndWritesAtThePathKey()
        {
            RegistrySettings settings = new RegistrySettings(Registry.CurrentUser, testKey + "/App");

            // An empty section puts the value directly in the path key rather than in a subkey.
            Assert.True(settings.WriteValue("", "Title", "Main"));

            Assert.Equal("Main", OpenKey("App").GetValue("Title"));
            Assert.Equal("Main", settings.ReadValue("", "Title", "none"));
        }

        [Fact]
        public void WriteThroughReadOnlyRootReturnsFalse()
        {
            CreateKey("App");
            // Opened read-only, so the write must fail: the test expects false rather than an
            // exception, and no Window key left behind.
            RegistryKey readOnlyRoot = Registry.CurrentUser.OpenSubKey(testKey.Replace('/', '\\'), false);

            RegistrySettings settings = new RegistrySettings(readOnlyRoot, "App");

            Assert.False(settings.WriteValue("Window", "Width", 640));
            Assert.Null(OpenKey("App/Window"));
        }
    }
}
