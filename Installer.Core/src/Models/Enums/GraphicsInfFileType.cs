/*
 * Graphics INF file kinds: Dch, Dc or Unknown, numbered 0 to 2.
 */
namespace Installer.Core.Models.Enums
{
    public enum GraphicsInfFileType
    {
        Dch,
        Dc,
        Unknown
    }
}
