/*
 * Whether and when to reboot; None is another name for NoReboot.
 */
namespace Installer.Core.Models.Enums
{
    public enum RebootType
    {
        NoReboot,
        FinalReboot,
        BeforeContinuationReboot,
        None = NoReboot
    }
}
