// The README's example: reads a driver folder's INF files, pairs the machine's Intel devices with
// them and runs the checks done before installing.
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models;
using Installer.Core.Services.Collectors.DeviceCollector;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators;
using Installer.Core.Services.Locators.ExtrasLocator;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Services.Readers.DevicesReader;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Services.ApplicationServices.AppExitCodeSelector;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceSupportChecker;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Helpers;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors;
using NLog;

// Without a driver folder, the usage is printed and the process exits with code 2.
if (args.Length == 0)
{
    Console.WriteLine("Usage: dotnet run --project example -- <driver folder> [installer switches]");
    return 2;
}

// Every logger writes to the console, each line as "log: level message".
LogManager.Setup().LoadConfiguration(c => c.ForLogger().WriteToConsole("log: ${level} ${message}"));

var infFactory = new InfFileFactory();
// The INF files found under the driver folder are read once and reused for all matching below.
var infFiles = await infFactory.CreateInfFilesFromPathsAsync(new FileLocator().GetFiles(args[0], "*.inf", 2));
var compatibility = new CompatibilityValidationManager(new OperatingSystemInfValidator(), new IdentifierInfValidator());

// The using declaration disposes the collector when the program ends.
using var devicesCollector = new DevicesCollector(new DeviceFactory(), new DeviceDetailsPreparer());
var bundles = new List<DeviceDataBundle>();
foreach (var device in await devicesCollector.IntelGfxAndOtherDevices)
{
    // MatchingInstallerInf is the first folder INF that supports the device, or null.
    // InfUsedByDevice is read from the device's driver store path, or null when the device has
    // none.
    var bundle = new DeviceDataBundle
    {
        Device = device,
        MatchingInstallerInf = infFiles.FirstOrDefault(inf => compatibility.IsSupportedByInf(device, inf)),
        InfUsedByDevice = device.DriverStoreLocationPath == null ? null : await infFactory.CreateInfFileAsync(device.DriverStoreLocationPath)
    };
    bundles.Add(bundle);
    Console.WriteLine($"Device \"{device.DisplayName}\": matching INF = {bundle.MatchingInstallerInf?.InfFilePath ?? "none"} ({bundle.MatchingInstallerInf?.Version}), INF in use = {bundle.InfUsedByDevice?.InfFilePath ?? "none"} ({bundle.InfUsedByDevice?.Version})");
}

var deviceSupportChecker = new DeviceSupportChecker();
await deviceSupportChecker.StartCheckingInSilentAsync(bundles);
Console.WriteLine($"Device support check: {deviceSupportChecker.ExitCodeOnFailure?.ToString() ?? "passed"}");
// A failure stops the run: the failure exit code becomes the process exit code.
if (deviceSupportChecker.ExitCodeOnFailure != null)
{
    return (int)deviceSupportChecker.ExitCodeOnFailure;
}

// Only devices with a matching INF go on to the validators and the warning checks.
var supported = bundles.Where(b => b.MatchingInstallerInf != null).ToList();
// One converter serves both the size counter and the disk space validator.
var converter = new BytesToMegaBytesConverter();
var validators = new IPlatformPreparationValidator[]
{
    new DiskSpaceValidator(new DriverInstallSizeCounter(compatibility, converter), converter),
    new DriverTypeValidator(),
    new DriverLegacy4IdToDch2IdValidator(compatibility)
};
// Every validator runs even after one blocks; the results are only printed and never change the
// exit code.
foreach (var validator in validators)
{
    bool prepared = await validator.IsPlatformPreparedAsync(supported);
    Console.WriteLine($"{validator.GetType().Name}: {(prepared ? "passed" : "blocked, exit code " + validator.ExitCodeOnError)}");
}

// Arguments after the driver folder are the installer switches; they are parsed before any
// protector reads ParsedSwitches.
var argsParserService = new ArgsParserService(args.Skip(1));
argsParserService.ParseResult();
// Both signature protectors share the same parser and MUP checker.
var mupModeEnableChecker = new MupModeEnableChecker(argsParserService);
var warningProtector = new WarningPreInstallationProtector(
    new DriverDigitalSignatureProtector(argsParserService, mupModeEnableChecker),
    new OlderDriverInstallProtector(),
    new ExtrasDigitalSignatureProtector(new ExtrasLocator(new InstallerLocator()), argsParserService, mupModeEnableChecker));
var brokenProtectors = await warningProtector.GetBrokenProtectorsAsync(supported);
Console.WriteLine($"Warnings before install: {(brokenProtectors.Count == 0 ? "none" : string.Join(", ", brokenProtectors.Select(p => p.GetType().Name)))}");
// Warnings and blocked validators still end with exit code 0.
return 0;
