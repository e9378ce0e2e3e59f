/*
 * Shared helpers for the test assembly: locating files under Data, reading sample INF files and
 * devices, making unique temp folders, and counting logged messages. A module initializer points
 * device reading at the data file and sends all NLog output to an in-memory target before any test
 * runs. TestInstallerLocator lets a test choose the folder the installer is taken to live in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Services.Collectors.DeviceCollector;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Services.Readers.DevicesReader;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using NLog;
using NLog.Targets;

namespace Installer.Tests
{
    /// <summary>
    /// Test data under Data/, the device list the device manager stand-in reads, and the log.
    /// </summary>
    internal static class TestSupport
    {
        /// <summary>
        /// The layout keeps only the message text, so LoggedCount matches what the code logged
        /// without timestamps or levels. The target is static, so messages from every test in the
        /// run collect here.
        /// </summary>
        private static readonly MemoryTarget Log = new("memory") { Layout = "${message}", MaxLogsCount = 100000 };

        [ModuleInitializer]
        internal static void Initialize()
        {
            // Device collection in the tests is served from Data/devices.json through this
            // environment variable.
            Environment.SetEnvironmentVariable("INSTALLER_DEVICES", DataPath("devices.json"));
            LogManager.Setup().LoadConfiguration(c => c.ForLogger().WriteTo(Log));
        }

        public static string DataPath(params string[] parts)
        {
            return Path.Combine(new[] { AppContext.BaseDirectory, "Data" }.Concat(parts).ToArray());
        }

        public static int LoggedCount(string text)
        {
            // Counts logged lines containing the text as an ordinal substring, so a line that
            // holds it twice still counts once.
            return Log.Logs.Count(line => line.Contains(text, StringComparison.Ordinal));
        }

        public static DirectoryInfo CreateTempFolder()
        {
            // Each call makes a new folder named by a GUID in "N" form (32 hex digits without
            // dashes) under InstallerTests in the temp path, so tests never share a folder.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "InstallerTests", Guid.NewGuid().ToString("N")));
        }

        public static CompatibilityValidationManager CreateCompatibilityValidationManager()
        {
            return new CompatibilityValidationManager(new OperatingSystemInfValidator(), new IdentifierInfValidator());
        }

        public static Task<IInfFile> ReadInfAsync(params string[] parts)
        {
            return new InfFileFactory().CreateInfFileAsync(DataPath(parts));
        }

        public static async Task<IDevice> GetDeviceAsync(string displayName)
        {
            using var collector = new DevicesCollector(new DeviceFactory(), new DeviceDetailsPreparer());
            // Searches graphics devices first and then audio devices, and First throws
            // InvalidOperationException if no device has that display name.
            return (await collector.GfxAndOtherDevices).Concat(await collector.IntelAudioAndOtherDevices).First(d => d.DisplayName == displayName);
        }

        /// <summary>
        /// The sample GPU with the DC driver it uses now and the installer's DCH driver.
        /// </summary>
        public static async Task<DeviceDataBundle> GetSampleGpuBundleAsync()
        {
            return new DeviceDataBundle
            {
                Device = await GetDeviceAsync("Sample Graphics"),
                InfUsedByDevice = await ReadInfAsync("Inf", "dc", "graphics_dc.inf"),
                MatchingInstallerInf = await ReadInfAsync("Inf", "dch", "graphics_dch.inf")
            };
        }

        public static void CopyDirectory(string source, string target)
        {
            // Creates the target folder if needed and copies with overwrite, so repeated copies
            // into one folder succeed.
            new Core.Services.DirectoryCopier.DirectoryCopier().Copy(new DirectoryInfo(source), Directory.CreateDirectory(target), true);
        }
    }

    /// <summary>
    /// The installer's program file placed in a folder the test made.
    /// </summary>
    internal class TestInstallerLocator : InstallerLocator
    {
        private readonly string _installerDirectory;

        public TestInstallerLocator(string installerDirectory)
        {
            _installerDirectory = installerDirectory;
        }

        public override string GetInstallerExeLocationWithFileName()
        {
            // The path is built from the given folder; code that looks for files beside the
            // installer, such as the Extras folder, looks in that folder.
            return Path.Combine(_installerDirectory, "Installer.exe");
        }
    }
}
