using System;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Services.Readers.DevicesReader.DeviceType;

namespace Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators
{
    public class IdentifierInfValidator : IIdentifierInfValidator
    {
        /// <summary>
        /// Tries the device's hardware IDs in their order, most specific first, against each
        /// entry's hardware and compatible IDs.
        /// </summary>
        public ModelsEntry EstimateModelsEntryForDevice(IDevice device, ModelsSection modelsSection)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (modelsSection == null) throw new ArgumentNullException(nameof(modelsSection));

            return device.HardwareIds
                .Select(id => modelsSection.ModelsEntries.FirstOrDefault(e => id.Equals(e.HardwareId) || e.CompatibleIds.Contains(id)))
                .FirstOrDefault(e => e != null);
        }
    }
}
