/*
 * Exposes one parsed INF file. It gives the file's path, its InfFileInfoSet, whether the
 * manufacturer is Intel, whether the file is digitally signed, its version, and its Version,
 * Manufacturer, DestinationDirs and Models sections.
 */
using System;
using System.Collections.Generic;
using Installer.Core.Models.InfFileApiModels.Sections.DestinationDirs;
using Installer.Core.Models.InfFileApiModels.Sections.Manufacturer;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Models.InfFileApiModels.Sections.Version;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileType
{
    public interface IInfFile
    {
        InfFileInfoSet InfFileInfoSet { get; }
        bool IsIntelManufacturer { get; }
        bool IsDigitalSigned { get; }
        string InfFilePath { get; }
        Version Version { get; }
        VersionSection VersionSection { get; }
        ManufacturerSection ManufacturerSection { get; }
        DestinationDirsSection DestinationDirsSection { get; }
        /// <summary>
        /// A collection, because an INF file can declare more than one Models section.
        /// </summary>
        ICollection<ModelsSection> ModelsSections { get; }
    }
}
