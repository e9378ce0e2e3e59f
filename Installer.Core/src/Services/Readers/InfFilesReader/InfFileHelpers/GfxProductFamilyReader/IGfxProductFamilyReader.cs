/*
 * Works out a GfxProductFamily from a DeviceDataBundle. The result is nullable, so callers must
 * handle the case where no family is returned.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxProductFamilyReader
{
    public interface IGfxProductFamilyReader
    {
        GfxProductFamily? GetProductFamily(DeviceDataBundle deviceDataBundle);
    }
}
