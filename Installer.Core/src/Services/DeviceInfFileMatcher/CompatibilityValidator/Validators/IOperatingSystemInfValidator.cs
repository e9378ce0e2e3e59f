/*
 * Returns the ModelsSection entries of an INF file that support the operating system.
 */
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using System.Collections.Generic;

namespace Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators
{
    public interface IOperatingSystemInfValidator
    {
        ICollection<ModelsSection> GetModelsSectionsSupportingOs(IInfFile infFile);
    }
}
