/*
 * Runs the combined warning protector over the driver signature, older driver and extras signature
 * checks, with the extras folder placed in a temp folder through TestInstallerLocator. One test
 * pairs an older unsigned driver with an unsigned extra file and expects three broken protectors
 * and one log line for each. The other pairs the signed, newer sample driver with a PE file whose
 * certificate entry is filled in, and expects none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.PortableExecutable;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.Locators.ExtrasLocator;
using Installer.Services.ApplicationServices.AppExitCodeSelector;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors;
using Xunit;
using static Installer.Tests.TestSupport;

namespace Installer.Tests
{
    public class WarningProtectorTests
    {
        /// <summary>
        /// A copy of the test assembly whose certificate table entry is filled in, as a signed
        /// file's is.
        /// </summary>
        private static void WriteSignedPeFile(string path)
        {
            byte[] image = File.ReadAllBytes(typeof(WarningProtectorTests).Assembly.Location);
            var headers = new PEReader(new MemoryStream(image)).PEHeaders;
            // PEHeaderStartOffset is where the optional header starts; its data directories begin
            // 96 bytes in for PE32 and 112 for PE32+, and skipping four 8-byte entries reaches the
            // certificate table entry.
            int certificateTableOffset = headers.PEHeaderStartOffset + (headers.PEHeader.Magic == PEMagic.PE32Plus ? 112 : 96) + 4 * 8;
            // The entry is set to point at the current end of the file with a size of 8, and 8
            // bytes are then appended so that the area it names exists.
            BitConverter.GetBytes(image.Length).CopyTo(image, certificateTableOffset);
            BitConverter.GetBytes(8).CopyTo(image, certificateTableOffset + 4);
            File.WriteAllBytes(path, image.Concat(new byte[8]).ToArray());
        }

        private static WarningPreInstallationProtector CreateProtector(string installerFolder)
        {
            // No switches are given, so neither the disable-signature switch nor update mode
            // silences the warnings.
            var argsParserService = new ArgsParserService(Array.Empty<string>());
            argsParserService.ParseResult();
            var mupModeEnableChecker = new MupModeEnableChecker(argsParserService);
            return new WarningPreInstallationProtector(
                new DriverDigitalSignatureProtector(argsParserService, mupModeEnableChecker),
                new OlderDriverInstallProtector(),
                new ExtrasDigitalSignatureProtector(new ExtrasLocator(new TestInstallerLocator(installerFolder)), argsParserService, mupModeEnableChecker));
        }

        [Fact]
        public async Task ReportsUnsignedDriverOlderDriverAndUnsignedExtrasOnceEach()
        {
            var bundle = await GetSampleGpuBundleAsync();
            // The swapped pair: the device uses the DCH INF and the installer offers the older, DC
            // one.
            var devices = new List<DeviceDataBundle> { new() { Device = bundle.Device, InfUsedByDevice = bundle.MatchingInstallerInf, MatchingInstallerInf = bundle.InfUsedByDevice } };
            var installerFolder = CreateTempFolder();
            string unsignedExtra = Path.Combine(installerFolder.CreateSubdirectory("Extras").FullName, "tool.dll");
            // Plain text has no PE certificate, so the extras check treats this file as unsigned.
            File.WriteAllText(unsignedExtra, "no signature");
            var protector = CreateProtector(installerFolder.FullName);

            var broken = await protector.GetBrokenProtectorsAsync(devices);
            await protector.LogMessagesAboutBrokenProtectionsAsync(devices);

            // The three broken protectors are driver signature, older driver and extras signature.
            Assert.Equal(3, broken.Count);
            Assert.Contains(broken, p => p is OlderDriverInstallProtector);
            // Asking for the broken protectors and then logging still yields one line per finding,
            // and the unsigned extra file's path appears once.
            Assert.Equal(1, LoggedCount("Path = \"" + unsignedExtra + "\""));
            Assert.Equal(1, LoggedCount("Path = \"" + DataPath("Inf", "dc", "graphics_dc.inf") + "\""));
            // Both versions appear in the older-driver message: the DCH driver in use is
            // 30.0.100.9000 and the offered DC driver is 27.20.100.8000.
            Assert.Equal(1, LoggedCount("installed version = \"30.0.100.9000\", version to install = \"27.20.100.8000\""));
        }

        [Fact]
        public async Task ReportsNothingForASignedNewerDriverAndSignedExtras()
        {
            var installerFolder = CreateTempFolder();
            // Only the extra file is signed here, and the sample bundle offers the newer DCH
            // driver, so none of the three checks should fire.
            WriteSignedPeFile(Path.Combine(installerFolder.CreateSubdirectory("Extras").FullName, "tool.dll"));

            var broken = await CreateProtector(installerFolder.FullName).GetBrokenProtectorsAsync(new List<DeviceDataBundle> { await GetSampleGpuBundleAsync() });

            Assert.Empty(broken);
        }
    }
}
