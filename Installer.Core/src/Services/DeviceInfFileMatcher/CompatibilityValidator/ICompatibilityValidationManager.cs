/*
 * Checks whether an INF file supports a device and returns the ModelsEntry in that file matching
 * the device.
 */
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;

namespace Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator
{
    public interface ICompatibilityValidationManager
    {
        bool IsSupportedByInf(IDevice device, IInfFile infFile);

        ModelsEntry MatchingModelsEntryForDevice(IDevice device, IInfFile infFile);
    }
}
