/*
 * Exercises the pre-install checks against the sample device and INF data from TestSupport: device
 * support, free disk space, driver type, the 4Id-to-2Id driver pair, and driver signature
 * warnings. Most tests compare the sample GPU bundle, which pairs the DC INF the device uses with
 * the installer's DCH INF, against the same pair swapped by SwappedDriversAsync, so a check can be
 * seen passing on one and failing on the other. Validators answer through IsPlatformPreparedAsync
 * and protectors through IsProtectionBrokenAsync. Failure details such as exit codes and error
 * view models are read from the checker only after the awaited call.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Services.ApplicationServices.AppExitCodeSelector;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceSupportChecker;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors;
using Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders;
using Installer.ViewModels.InstallerStages;
using Xunit;
using static Installer.Tests.TestSupport;

namespace Installer.Tests
{
    public class PreInstallCheckTests
    {
        [Fact]
        public async Task PassesWhenSomeDeviceHasAMatchingDriver()
        {
            var bundle = await GetSampleGpuBundleAsync();
            var checker = new DeviceSupportChecker();

            // The second bundle shares the device but carries no INF at all, so passing shows that
            // one matched bundle in the list is enough and the unmatched one is not held against
            // it.
            await checker.StartCheckingWithUIAsync(new List<DeviceDataBundle> { bundle, new() { Device = bundle.Device } });

            Assert.Null(checker.ExitCodeOnFailure);
            Assert.Null(checker.ViewModelOnFailure);
        }

        [Fact]
        public async Task FailsWithoutMatchingDriverOrDevices()
        {
            var withoutDriver = new DeviceSupportChecker();
            var noDevices = new DeviceSupportChecker();
            var noList = new DeviceSupportChecker();

            // The three checkers cover distinct inputs: a device with no INF, an empty list
            // checked in silent mode, and a null list in UI mode.
            await withoutDriver.StartCheckingWithUIAsync(new List<DeviceDataBundle> { new() { Device = await GetDeviceAsync("Contoso Graphics") } });
            await noDevices.StartCheckingInSilentAsync(new List<DeviceDataBundle>());
            await noList.StartCheckingWithUIAsync(null);

            // An empty list fails with the same exit code as an unmatched device, while only the
            // null list yields SupportedDevicesCheckFail.
            Assert.Equal(WinExitCodes.FileMatchingFail, withoutDriver.ExitCodeOnFailure);
            Assert.Equal(HandledExceptionType.FileMatchingFail, Assert.IsType<ErrorStageViewModel>(withoutDriver.ViewModelOnFailure).HandledExceptionType);
            Assert.Equal(WinExitCodes.FileMatchingFail, noDevices.ExitCodeOnFailure);
            Assert.Equal(WinExitCodes.SupportedDevicesCheckFail, noList.ExitCodeOnFailure);
        }

        /// <summary>
        /// Fixes the reported free space so the failing case does not depend on the disk of the
        /// machine running the tests.
        /// </summary>
        private class SmallDiskSpaceValidator : DiskSpaceValidator
        {
            public SmallDiskSpaceValidator() : base(CreateSizeCounter(), new BytesToMegaBytesConverter())
            {
            }

            public override ulong GetSystemDiskFreeSpace() => 1000;
        }

        private static DriverInstallSizeCounter CreateSizeCounter()
        {
            return new DriverInstallSizeCounter(CreateCompatibilityValidationManager(), new BytesToMegaBytesConverter());
        }

        [Fact]
        public async Task ChecksFreeDiskSpaceAgainstTheDriversNeeds()
        {
            var devices = new List<DeviceDataBundle> { await GetSampleGpuBundleAsync() };
            var validator = new DiskSpaceValidator(CreateSizeCounter(), new BytesToMegaBytesConverter());

            // Expected size works out to 1500 * 110 / 100 = 1650 in integer arithmetic.
            Assert.Equal((1000 + 500) * 110 / 100, await validator.GetRequiredSizeForDevicesAsync(devices));
            // This validator reads the real system disk, so it passes only where more than 1650
            // bytes are free.
            Assert.True(await validator.IsPlatformPreparedAsync(devices));

            // With 1000 free against 1650 required, the overridden validator reports the platform
            // as not prepared.
            Assert.False(await new SmallDiskSpaceValidator().IsPlatformPreparedAsync(devices));
            // The missing space is read through the type after the failing call, so this assertion
            // depends on that order: 1650 - 1000 = 650 bytes, divided by 1048576 to give
            // megabytes, compared to 12 decimal places.
            Assert.Equal(650 / 1048576.0, InsufficientDiskSpace.MissingSpaceInMb, 12);
            Assert.Equal(WinExitCodes.InsufficientDiskSpaceFail, validator.ExitCodeOnError);
            // The input is beyond the range of int, so this checks that the conversion keeps the
            // full long value and divides by 1048576.
            Assert.Equal(123456789012345 / 1048576.0, new BytesToMegaBytesConverter().ConvertBytesToMegabytes(123456789012345));
        }

        [Fact]
        public async Task CountsExtensionInfFilesBesideTheDriver()
        {
            // A private copy of the DCH driver folder is used so that adding an extra INF does not
            // alter the shared test data.
            var driverFolder = CreateTempFolder();
            CopyDirectory(DataPath("Inf", "dch"), driverFolder.FullName);
            // This INF declares its own install section that copies one more file to the default
            // destination directory, placed beside the main driver INF.
            File.WriteAllLines(Path.Combine(driverFolder.FullName, "extension.inf"), new[]
            {
                "[Version]", "ClassGuid = {e2f84ce7-8efa-411c-aa69-97454ca4cb57}", "Provider = Intel",
                "[Manufacturer]", "Intel = Ext", "[Ext]", @"""Extension"" = Ext_Install, PCI\VEN_8086&DEV_1234",
                "[DestinationDirs]", "DefaultDestDir = 13", "[Ext_Install]", "CopyFiles = @gfx_extra.dll"
            });
            var bundle = await GetSampleGpuBundleAsync();
            // The main INF is re-read from the copied folder so the size counter looks beside it
            // and finds the extension INF.
            bundle.MatchingInstallerInf = await new InfFileFactory().CreateInfFileAsync(Path.Combine(driverFolder.FullName, "graphics_dch.inf"));

            long size = await new DiskSpaceValidator(CreateSizeCounter(), new BytesToMegaBytesConverter()).GetRequiredSizeForDevicesAsync(new List<DeviceDataBundle> { bundle });

            // The extension INF adds another 500 to the sum: 2000 * 110 / 100 = 2200.
            Assert.Equal((1000 + 500 + 500) * 110 / 100, size);
        }

        [Fact]
        public async Task FailsForADeviceWithoutMatchingInf()
        {
            var validator = new DiskSpaceValidator(CreateSizeCounter(), new BytesToMegaBytesConverter());

            // The device here has no MatchingInstallerInf, and the validator reports not prepared
            // instead of a size.
            Assert.False(await validator.IsPlatformPreparedAsync(new List<DeviceDataBundle> { new() { Device = await GetDeviceAsync("Sample Graphics") } }));
        }

        /// <summary>
        /// Builds the reverse of the sample bundle: the device uses the DCH INF and the installer
        /// offers the DC one.
        /// </summary>
        private static async Task<ICollection<DeviceDataBundle>> SwappedDriversAsync()
        {
            var bundle = await GetSampleGpuBundleAsync();
            return new List<DeviceDataBundle> { new() { Device = bundle.Device, InfUsedByDevice = bundle.MatchingInstallerInf, MatchingInstallerInf = bundle.InfUsedByDevice } };
        }

        [Fact]
        public async Task BlocksALegacyDriverOverADchOne()
        {
            var validator = new DriverTypeValidator();

            // Offering the DCH driver over the DC one in use is allowed.
            Assert.True(await validator.IsPlatformPreparedAsync(new List<DeviceDataBundle> { await GetSampleGpuBundleAsync() }));
            // Offering the DC driver over the DCH one in use is refused.
            Assert.False(await validator.IsPlatformPreparedAsync(await SwappedDriversAsync()));
            // The error view model is read from the validator after the refused call, so this
            // relies on the previous assertion having run first.
            Assert.Equal(HandledExceptionType.DriverTypeBlocksInstallation, validator.ViewModelOnFailure.HandledExceptionType);
        }

        [Fact]
        public async Task BlocksOrWarnsOnA2IdDchDriverOverA4IdLegacyOne()
        {
            var devices = new List<DeviceDataBundle> { await GetSampleGpuBundleAsync() };
            var validator = new DriverLegacy4IdToDch2IdValidator(CreateCompatibilityValidationManager());
            var protector = new DriverLegacy4IdToDch2IdProtector(CreateCompatibilityValidationManager());

            // The validator and the protector get opposite answers on the same pairs: the sample
            // pair blocks the validator and breaks the protector, and the swapped pair passes
            // both.
            Assert.False(await validator.IsPlatformPreparedAsync(devices));
            Assert.True(await validator.IsPlatformPreparedAsync(await SwappedDriversAsync()));
            Assert.True(await protector.IsProtectionBrokenAsync(devices));
            Assert.False(await protector.IsProtectionBrokenAsync(await SwappedDriversAsync()));
        }

        private static DriverDigitalSignatureProtector CreateSignatureProtector(params string[] args)
        {
            // Parsing runs before the service is handed to the protector and the MUP checker, so
            // the switches a test passes in are already parsed when the protector checks them.
            var argsParserService = new ArgsParserService(args);
            argsParserService.ParseResult();
            return new DriverDigitalSignatureProtector(argsParserService, new MupModeEnableChecker(argsParserService));
        }

        [Fact]
        public async Task WarnsOnADriverWithoutCatalog()
        {
            // The sample bundle offers the DCH INF and counts as signed; the swapped bundle offers
            // the DC INF, which the test name describes as lacking a catalog.
            var signed = new List<DeviceDataBundle> { await GetSampleGpuBundleAsync() };
            var unsigned = await SwappedDriversAsync();

            Assert.False(await CreateSignatureProtector().IsProtectionBrokenAsync(signed));
            Assert.True(await CreateSignatureProtector().IsProtectionBrokenAsync(unsigned));
            // Both the signature-verification switch and the update mode given by "-v update" keep
            // the unsigned driver from raising a warning.
            Assert.False(await CreateSignatureProtector("--DisableDigitalSignatureVerification").IsProtectionBrokenAsync(unsigned));
            Assert.False(await CreateSignatureProtector("-v", "update").IsProtectionBrokenAsync(unsigned));
            // An empty device list is reported as broken.
            Assert.True(await CreateSignatureProtector().IsProtectionBrokenAsync(new List<DeviceDataBundle>()));
        }
    }
}
