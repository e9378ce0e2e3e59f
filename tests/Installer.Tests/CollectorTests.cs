/*
 * Checks the installer and driver-store INF collectors, the device collector, the driver-in-use
 * checker, the secure-location checker and the extras locator, using sample data copied into
 * temporary folders. Each test wires its services by hand with concrete classes, so the dependency
 * graph is visible here. Collectors expose awaitable properties such as InstallerInfFiles and
 * IntelInfFiles; the tests await them and compare counts or names against the sample INF files and
 * devices. CreateInstallerDriverCollector passes one TestInstallerLocator instance to both the
 * directory collector and the resources manager, so both resolve the same installer folder.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Services.Collectors.DeviceCollector;
using Installer.Core.Services.Collectors.DriverCollector;
using Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector;
using Installer.Core.Services.DirectoryCopier;
using Installer.Core.Services.DriverInUseChecker;
using Installer.Core.Services.Locators.DriverStoreLocator;
using Installer.Core.Services.Locators.ExtrasLocator;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Locators.TemporaryDirectoryLocator;
using Installer.Core.Services.Readers.DevicesReader;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Core.Services.ResourcesManagers.DriverResourcesManager;
using Installer.Core.Services.Security.PathSecureLocationChecker;
using Installer.Core.Services.TemporaryDirectoryManagementService;
using Xunit;
using static Installer.Tests.TestSupport;

namespace Installer.Tests
{
    public class CollectorTests
    {
        /// <summary>
        /// Builds the collector from two sources. One reads INF files under the installer directory
        /// and is given the PathSecureLocationChecker. The other reads a temporary directory that
        /// the DriverResourcesManager fills.
        /// </summary>
        private static InstallerDriverCollector CreateInstallerDriverCollector(string installerDirectory)
        {
            var installerLocator = new TestInstallerLocator(installerDirectory);
            // The temp-folder service gets a real TemporaryDirectoryLocator and DirectoryCopier,
            // so unpacking in these tests touches the real file system.
            var tempFolderManagementService = new TempFolderManagementService(new TemporaryDirectoryLocator(), new DirectoryCopier());
            return new InstallerDriverCollector(
                new InstallerDirectoryDriverCollector(new InfFileFactory(), installerLocator, new FileLocator(), new PathSecureLocationChecker()),
                new TemporaryDirectoryDriverCollector(new InfFileFactory(), new FileLocator(), new DriverResourcesManager(installerLocator, tempFolderManagementService)));
        }

        [Fact]
        public async Task CollectsInfFilesOfTheInstallerFolder()
        {
            var installerFolder = CreateTempFolder();
            // The INF tree sits one level below the installer folder, in Graphics, rather than at
            // its root.
            CopyDirectory(DataPath("Inf"), Path.Combine(installerFolder.FullName, "Graphics"));

            var infFiles = await CreateInstallerDriverCollector(installerFolder.FullName).InstallerInfFiles;

            // Three matches the Inf data tree: InfReadingTests reads two display INF files and one
            // media INF file from it.
            Assert.Equal(3, infFiles.Count);
        }

        [Fact]
        public async Task FallsBackToUnpackedDriverArchives()
        {
            var installerFolder = CreateTempFolder();
            var packageFolder = CreateTempFolder();
            CopyDirectory(DataPath("Inf", "dch"), Path.Combine(packageFolder.FullName, "Driver"));
            // CreateFromDirectory leaves out the base folder, so the zip's root holds
            // Driver/graphics_dch.inf. The zip is named after the installer folder, and the folder
            // holds no loose INF file, which forces the fallback.
            ZipFile.CreateFromDirectory(packageFolder.FullName, Path.Combine(installerFolder.FullName, installerFolder.Name + ".zip"));

            var infFiles = await CreateInstallerDriverCollector(installerFolder.FullName).InstallerInfFiles;

            // The expected ending is <installer folder name>/Driver/graphics_dch.inf, so the
            // archive is expected to unpack into a folder named after the installer folder,
            // yielding exactly one INF file.
            Assert.EndsWith(Path.Combine(installerFolder.Name, "Driver", "graphics_dch.inf"), Assert.Single(infFiles).InfFilePath);
        }

        [Fact]
        public void LeavesOutPathsThroughALink()
        {
            var folder = CreateTempFolder();
            var link = Directory.CreateSymbolicLink(Path.Combine(folder.FullName, "link"), DataPath("Inf", "dch"));
            var checker = new PathSecureLocationChecker();

            // The same INF file is accepted when reached directly but rejected when reached
            // through the symbolic link; a path to a file that does not exist is rejected too.
            Assert.True(checker.IsSafeLocation(DataPath("Inf", "dch", "graphics_dch.inf")));
            Assert.False(checker.IsSafeLocation(Path.Combine(link.FullName, "graphics_dch.inf")));
            Assert.False(checker.IsSafeLocation(Path.Combine(folder.FullName, "missing.inf")));
        }

        /// <summary>
        /// Overrides LocateDriverStoreDirectory, which must therefore be virtual or abstract in
        /// DriverStoreLocator, so the collector scans a temporary folder given through Path.
        /// </summary>
        private class TestDriverStoreLocator : DriverStoreLocator
        {
            public string Path { get; init; }

            public override DirectoryInfo LocateDriverStoreDirectory() => new(Path);
        }

        [Fact]
        public async Task CollectsIntelInfFilesFromTheDriverStore()
        {
            var store = CreateTempFolder();
            CopyDirectory(DataPath("Inf", "dch"), Path.Combine(store.FullName, "graphics_dch.inf_amd64_1"));
            CopyDirectory(DataPath("Inf", "dc"), Path.Combine(store.FullName, "graphics_dc.inf_amd64_2"));
            CopyDirectory(DataPath("Inf", "other"), Path.Combine(store.FullName, "other.inf_amd64_3"));
            // A fourth copy sits two levels down under a/too_deep, beside three folders one level
            // below the store root.
            CopyDirectory(DataPath("Inf", "dc"), Path.Combine(store.FullName, "a", "too_deep"));

            var collector = new DriverStoreDriverCollector(new TestDriverStoreLocator { Path = store.FullName }, new FileLocator(), new InfFileFactory());

            // Four folders were copied, yet three INF files are expected: two display and one
            // audio. The copy under a/too_deep is expected to add nothing.
            Assert.Equal(3, (await collector.IntelInfFiles).Count);
            Assert.Equal(2, (await collector.IntelDisplayInfFiles).Count);
            Assert.Single(await collector.IntelAudioInfFiles);
        }

        [Fact]
        public async Task CollectsDisplayMediaAndOtherDevicesAndLogsThem()
        {
            using var collector = new DevicesCollector(new DeviceFactory(), new DeviceDetailsPreparer());

            // All three lists come from the same collector instance, read one after another.
            var all = await collector.GfxAndOtherDevices;
            var intel = await collector.IntelGfxAndOtherDevices;
            var audio = await collector.IntelAudioAndOtherDevices;

            // The full list keeps Contoso Graphics. The Intel list drops it, but both keep the PCI
            // device that has no driver. Audio devices appear only in the third list.
            Assert.Equal(new[] { "Sample Graphics", "Contoso Graphics", "Intel PCI device without driver" }, all.Select(d => d.DisplayName));
            Assert.Equal(new[] { "Sample Graphics", "Intel PCI device without driver" }, intel.Select(d => d.DisplayName));
            Assert.Equal("Sample Audio", Assert.Single(audio).DisplayName);
            // The device version is expected to be 27.20.100.8000, not the 30.0.100.9000 that the
            // sample dch INF declares.
            Assert.Equal("27.20.100.8000", intel.First().Version);
            // Expects at least one log entry for Contoso Graphics, a device that is absent from
            // the Intel list.
            Assert.True(LoggedCount("Device detected: Contoso Graphics") > 0);
        }

        [Fact]
        public async Task TellsWhetherADeviceUsesTheDriver()
        {
            var checker = new DriverInUseChecker(new DevicesCollector(new DeviceFactory(), new DeviceDetailsPreparer()));

            // The two paths differ in the case of their directory, and the answer follows the file
            // name: some device uses graphics_dc.inf, and none uses graphics_dch.inf.
            Assert.True(await checker.IsDriverInUseByAnyDeviceAsync("/DRIVERS/graphics_dc.inf"));
            Assert.False(await checker.IsDriverInUseByAnyDeviceAsync("/drivers/graphics_dch.inf"));
        }

        [Fact]
        public void LocatesTheExtrasFolderAndItsComponents()
        {
            var installerFolder = CreateTempFolder();
            var locator = new ExtrasLocator(new TestInstallerLocator(installerFolder.FullName));
            // Returns null, not an exception, while the Extras folder does not exist yet.
            Assert.Null(locator.LocateExtrasDirectory());

            var extras = installerFolder.CreateSubdirectory("Extras");
            File.WriteAllText(Path.Combine(extras.FullName, "Tool.dll"), "tool");

            Assert.Equal(extras.FullName, locator.LocateExtrasDirectory().FullName);
            // The lookup "tool.dll" finds Tool.dll, and the path returned keeps the on-disk
            // casing, so names are compared ignoring case. An unknown component gives null.
            Assert.Equal(Path.Combine(extras.FullName, "Tool.dll"), locator.GetComponentPath("tool.dll"));
            Assert.Null(locator.GetComponentPath("missing.dll"));
        }
    }
}
