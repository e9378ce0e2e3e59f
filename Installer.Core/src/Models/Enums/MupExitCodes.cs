/*
 * Exit codes numbered 0 to 5, then 7, 14 and 15, REBOOTING_SYSTEM taking 15.
 */
namespace Installer.Core.Models.Enums
{
    public enum MupExitCodes
    {
        SUCCESS,
        UNKNOWN_OPTION,
        PASSWORD_REQUIRED,
        PLATFORM_UNSUPPORTED,
        SYSTEM_ERROR,
        DEP_HARD_ERROR,
        DEP_SOFT_ERROR = 7,
        REBOOT_REQUIRED = 14,
        REBOOTING_SYSTEM
    }
}
