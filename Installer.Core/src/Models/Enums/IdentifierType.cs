/*
 * Kinds of device identifier: PNP, PCI or Unknown, numbered 0 to 2.
 */
namespace Installer.Core.Models.Enums
{
    public enum IdentifierType
    {
        PNP,
        PCI,
        Unknown
    }
}
