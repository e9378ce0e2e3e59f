/*
 * Device setup classes, numbered 0 to 6, with Unknown as 0.
 */
namespace Installer.Core.Models.Enums
{
    public enum DeviceSetupClassType
    {
        Unknown,
        Display,
        Media,
        Extension,
        System,
        SoftwareComponent,
        USBDevice
    }
}
