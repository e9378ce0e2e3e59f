/*
 * Maps a GfxProductFamily value to the matching GfxCoreFamily value.
 */
using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxCoreFamilyReader
{
    public interface IGfxCoreFamilyReader
    {
        GfxCoreFamily GetCoreFamily(GfxProductFamily productFamily);
    }
}
