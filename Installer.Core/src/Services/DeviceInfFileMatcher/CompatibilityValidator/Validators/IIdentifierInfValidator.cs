/*
 * Picks the ModelsEntry for a device from one ModelsSection of an INF file.
 */
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;

namespace Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators
{
    public interface IIdentifierInfValidator
    {
        ModelsEntry EstimateModelsEntryForDevice(IDevice device, ModelsSection modelsSection);
    }
}
