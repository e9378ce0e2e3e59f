/*
 * Exit codes for the installer process, including several second names that share a number with an
 * earlier member.
 */
using System;

namespace Installer.Core.Models.Enums
{
    /// <summary>
    /// Exit numbers are 0 to 2, 5 to 11 and 13 to 19, and no member has 3, 4 or 12.
    /// </summary>
    [Flags]
    public enum WinExitCodes
    {
        SUCCESS,
        ERROR,
        REBOOTING_SYSTEM,
        /// <summary>
        /// Jumps to 5, so the members that follow count 6 to 11.
        /// </summary>
        PLATFORM_UNSUPPORTED = 5,
        CLOSED_BY_USER,
        ERROR_BAD_COMMAND,
        DRIVER_FILE_NOT_FOUND,
        DRIVER_DIGITAL_SIGNATURE_MISSING,
        EXTRAS_DIGITAL_SIGNATURE_MISSING,
        INSUFFICIENT_DISK_SPACE,
        REBOOT_REQUIRED_BEFORE_SETUP = 13,
        REBOOT_REQUIRED,
        /// <summary>
        /// Second names: InsufficientDiskSpaceFail equals 11, FileMatchingFail 8 and the
        /// signature-check alias 9.
        /// </summary>
        InsufficientDiskSpaceFail = INSUFFICIENT_DISK_SPACE,
        FileMatchingFail = DRIVER_FILE_NOT_FOUND,
        FailedToContinueDriverDigitalSignatureCheck = DRIVER_DIGITAL_SIGNATURE_MISSING,
        SupportedDevicesCheckFail = 15,
        DriverTypeBlocksInstallationFail = 16,
        WinStoreForInstalledDriverBlockInstallationFail = 17,
        FailedToContinueDriver4Id2DchCheck = 18,
        FailedToContinueOlderDriverCheck = 19
    }
}
