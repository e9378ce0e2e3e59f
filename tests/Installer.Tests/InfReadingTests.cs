/*
 * Reads the sample INF files into typed models and checks the readers built on them: AddReg
 * registry entries, product and core family, device-to-models-entry matching, and OS filtering of
 * models sections. InfFileFactory turns paths into DisplayInfFile or MediaInfFile objects. The
 * compatibility validation manager then picks the models entry that matches a device, and the
 * registry and family readers work from that match. The dch and dc samples differ in signing, file
 * type and how specific their hardware IDs are, and several tests rely on those differences.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxCoreFamilyReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxProductFamilyReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Core.Services.RegistryKeysServices;
using Xunit;
using static Installer.Tests.TestSupport;

namespace Installer.Tests
{
    public class InfReadingTests
    {
        [Fact]
        public async Task ReadsIntelInfFilesIntoTheirTypedModel()
        {
            // The "*" pattern passes every file under the tree to the factory, which is expected
            // to return three models.
            var paths = Directory.GetFiles(DataPath("Inf"), "*", SearchOption.AllDirectories);

            var infFiles = await new InfFileFactory().CreateInfFilesFromPathsAsync(paths);

            Assert.Equal(3, infFiles.Count);
            var dch = Assert.Single(infFiles.OfType<DisplayInfFile>(), f => f.InfFilePath.EndsWith("graphics_dch.inf"));
            Assert.Equal("Intel Corporation", dch.VersionSection.Provider);
            // Version and date both come from DriverVer, written as date,version as in the dotted
            // INF built below.
            Assert.Equal(new Version(30, 0, 100, 9000), dch.Version);
            Assert.Equal(new DateTime(2020, 12, 24), dch.VersionSection.DriverVer.Date);
            Assert.Equal(GraphicsInfFileType.Dch, dch.GraphicsInfFileType);
            Assert.True(dch.IsIntelGfxDriver);
            Assert.True(dch.IsDigitalSigned);
            Assert.Equal(4, dch.ModelsSections.Count);
            // The decoration NTamd64.99.0 splits into architecture amd64, major version 99 and
            // minor version 0.
            var future = dch.ModelsSections.First(s => s.SectionName == "IntelGfx.NTamd64.99.0");
            Assert.Equal(("amd64", 99, 0), (future.Architecture, future.MajorVersion, future.MinorVersion));
            var entry = dch.ModelsSections.First().ModelsEntries.First();
            Assert.Equal(("Sample Graphics", "iTGLD_w10_DS"), (entry.DeviceDescription, entry.InstallSectionName));
            var hardwareId = Assert.IsType<PciDeviceIdentifier>(entry.HardwareId);
            // A PCI ID with only a vendor part and a device part leaves the subsystem part null.
            Assert.Equal(("8086", "1234", null), (hardwareId.VendorId, hardwareId.DeviceId, hardwareId.DeviceVendorSubSystemId));
            // The default destination directory is expected to resolve to the folder that holds
            // the INF file itself.
            Assert.Equal(DataPath("Inf", "dch"), dch.DestinationDirsSection.DefaultDestDir.Directory.FullName);
            Assert.Equal("Gfx.Files", dch.DestinationDirsSection.DestinationDirsEntries.Single().FileListName);

            var dc = Assert.Single(infFiles.OfType<DisplayInfFile>(), f => f.InfFilePath.EndsWith("graphics_dc.inf"));
            Assert.Equal(GraphicsInfFileType.Dc, dc.GraphicsInfFileType);
            Assert.False(dc.IsDigitalSigned);
            var dcId = Assert.IsType<PciDeviceIdentifier>(dc.ModelsSections.Single().ModelsEntries.Single().HardwareId);
            // SUBSYS_22128086 splits in two: the first four digits, 2212, go to
            // DeviceVendorSubSystemId and the last four, 8086, to SigDeviceVendorSubSystemId.
            Assert.Equal(("2212", "8086"), (dcId.DeviceVendorSubSystemId, dcId.SigDeviceVendorSubSystemId));
            Assert.True(Assert.Single(infFiles.OfType<MediaInfFile>()).IsIntelAudioDriver);
        }

        [Fact]
        public async Task ReadsMainThenHardwareAddRegEntriesOfTheMatchingSection()
        {
            var bundle = await GetSampleGpuBundleAsync();
            var reader = new InfFileRegistryKeyReader(CreateCompatibilityValidationManager());

            // The device is paired with the installer INF that matches it. The reader uses the
            // validation manager to find the matching install section.
            var keys = reader.ReadAddRegistryKeysForDevice(new DriverDataBundle { Device = bundle.Device, InfFile = bundle.MatchingInstallerInf }).ToList();

            // Entries from the Main install section come first, then those of the hardware
            // section.
            Assert.Equal(new[] { DDInstallSectionType.Main, DDInstallSectionType.Main, DDInstallSectionType.HW }, keys.Select(k => k.DDInstallSectionType));
            Assert.Equal(("Driver Desc", "0", "Sample Graphics"), (keys[1].AddRegistryEntry.ValueName, keys[1].AddRegistryEntry.Flags, keys[1].AddRegistryEntry.Value));
            // Flags and values stay as the raw strings written in the INF; "0x00010001" is not
            // parsed into a number.
            Assert.Equal(("HKR", "FeatureLevel", "0x00010001", "1"), (keys[2].AddRegistryEntry.RegRoot, keys[2].AddRegistryEntry.ValueName, keys[2].AddRegistryEntry.Flags, keys[2].AddRegistryEntry.Value));
        }

        [Fact]
        public async Task TellsProductAndCoreFamilyFromTheMatchingInstallSection()
        {
            var bundle = await GetSampleGpuBundleAsync();

            // The product family is read from the install section of the device's matching models
            // entry.
            var productFamily = new GfxProductFamilyReader(CreateCompatibilityValidationManager()).GetProductFamily(bundle);

            Assert.Equal(GfxProductFamily.Tigerlake, productFamily);
            // The expected chain is: matching install section iTGLD_w10_DS gives Tigerlake, and
            // Tigerlake maps to Gen12.
            Assert.Equal(GfxCoreFamily.Gen12, new GfxCoreFamilyReader().GetCoreFamily(productFamily.Value));
        }

        [Fact]
        public async Task UnknownInstallSectionGivesUnknownFamily()
        {
            var bundle = new DeviceDataBundle
            {
                Device = await GetDeviceAsync("Intel PCI device without driver"),
                MatchingInstallerInf = await ReadInfAsync("Inf", "dch", "graphics_dch.inf")
            };

            // A device paired with an INF that does not list it gives Unknown, and Unknown maps to
            // GenUnknown.
            Assert.Equal(GfxProductFamily.Unknown, new GfxProductFamilyReader(CreateCompatibilityValidationManager()).GetProductFamily(bundle));
            Assert.Equal(GfxCoreFamily.GenUnknown, new GfxCoreFamilyReader().GetCoreFamily(GfxProductFamily.Unknown));
            // Without any INF in the bundle the result is null, which keeps "nothing to read"
            // apart from Unknown.
            Assert.Null(new GfxProductFamilyReader(CreateCompatibilityValidationManager()).GetProductFamily(new DeviceDataBundle { Device = bundle.Device }));
        }

        [Fact]
        public async Task MatchesDeviceToModelsEntryByItsMostSpecificId()
        {
            var device = await GetDeviceAsync("Sample Graphics");
            var manager = CreateCompatibilityValidationManager();

            // The same device is matched against two INF files. Each returns the most specific ID
            // it lists: the full SUBSYS form from dc, and vendor and device only from dch.
            var dcEntry = manager.MatchingModelsEntryForDevice(device, await ReadInfAsync("Inf", "dc", "graphics_dc.inf"));
            var dchEntry = manager.MatchingModelsEntryForDevice(device, await ReadInfAsync("Inf", "dch", "graphics_dch.inf"));

            Assert.Equal(@"PCI\VEN_8086&DEV_1234&SUBSYS_22128086", dcEntry.HardwareId.ToString());
            Assert.Equal(@"PCI\VEN_8086&DEV_1234", dchEntry.HardwareId.ToString());
            // Contoso Graphics has no entry in the dch INF, so that INF does not support it.
            Assert.False(manager.IsSupportedByInf(await GetDeviceAsync("Contoso Graphics"), await ReadInfAsync("Inf", "dch", "graphics_dch.inf")));
        }

        [Fact]
        public async Task ReadsTheDecorationAfterADottedModelsName()
        {
            // Picks this host's decoration and the other one so the test runs on both Arm64 and
            // x64 hosts; any host that is not Arm64 is treated as amd64. On x64, the Manufacturer
            // line reads "Intel.Mfg, NTamd64, NTarm64", and DEV_1234 sits in [Intel.Mfg.NTamd64].
            var (thisMachine, other) = RuntimeInformation.OSArchitecture == Architecture.Arm64 ? ("NTarm64", "NTamd64") : ("NTamd64", "NTarm64");
            string infPath = Path.Combine(CreateTempFolder().FullName, "dotted.inf");
            File.WriteAllText(infPath, string.Join("\n",
                "[Version]", "Signature = \"$WINDOWS NT$\"", "Class = Display", "Provider = %Intel%", "DriverVer = 12/24/2020,30.0.100.9000",
                "[Manufacturer]", $"%Intel% = Intel.Mfg, {thisMachine}, {other}",
                $"[Intel.Mfg.{thisMachine}]", @"%Desc% = iTGLD_w10_DS, PCI\VEN_8086&DEV_1234",
                $"[Intel.Mfg.{other}]", @"%Desc% = iTGLD_w10_DS, PCI\VEN_8086&DEV_5678",
                "[Strings]", "Intel = \"Intel Corporation\"", "Desc = \"Sample Graphics\""));
            var infFile = await new InfFileFactory().CreateInfFileAsync(infPath);
            var manager = CreateCompatibilityValidationManager();

            // Sample Graphics matches DEV_1234 in the section decorated for this machine. The
            // device without a driver is expected to be unsupported, even though the other section
            // lists DEV_5678.
            Assert.True(manager.IsSupportedByInf(await GetDeviceAsync("Sample Graphics"), infFile));
            Assert.False(manager.IsSupportedByInf(await GetDeviceAsync("Intel PCI device without driver"), infFile));
        }

        [Fact]
        public async Task SkipsModelsSectionsForALaterSystem()
        {
            var infFile = await ReadInfAsync("Inf", "dch", "graphics_dch.inf");

            // Only one of the dch INF's four models sections is expected to remain, the one with a
            // null MajorVersion. The 99.0 section is among those dropped.
            var supported = new OperatingSystemInfValidator().GetModelsSectionsSupportingOs(infFile);

            Assert.Null(Assert.Single(supported).MajorVersion);
        }
    }
}
