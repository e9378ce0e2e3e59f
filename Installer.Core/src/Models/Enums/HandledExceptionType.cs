/*
 * Error and warning cases the installer handles; the first seventeen members count 0 to 16.
 */
namespace Installer.Core.Models.Enums
{
    public enum HandledExceptionType
    {
        WrongPlatform,
        WrongOperatingSystem,
        FreshInstallationFailed,
        InstallationFailed,
        RepairFailed,
        ExtrasComponentInstallationFailed,
        UninstallationFailed,
        NoDriverToInstallFound,
        NoDriverToUninstallFound,
        DriverDigitalSignatureError,
        ExtrasDigitalSignatureError,
        InsufficientDiskSpace,
        AutoRebootRequired,
        RebootRequired,
        DriverTypeDowngradeError,
        DriverLegacy4IdToDchError,
        DriverLegacy4IdToDchWarning,
        /// <summary>
        /// Second names for earlier members, e.g. FileMatchingFail is NoDriverToInstallFound, value
        /// 7, so they compare equal.
        /// </summary>
        FileMatchingFail = NoDriverToInstallFound,
        DriverTypeBlocksInstallation = DriverTypeDowngradeError,
        DriverInstallationBlockBy4IdDch = DriverLegacy4IdToDchError,
        FailedToContinueDriverDigitalSignatureCheck = DriverDigitalSignatureError,
        FailedToContinueDriver4Id2DchCheck = DriverLegacy4IdToDchWarning,
        /// <summary>
        /// 17 and 18 continue after the last counted value, 16, so no earlier member shares them.
        /// </summary>
        SupportedDevicesCheck = 17,
        FailedToContinueOlderDriverCheck = 18
    }
}
