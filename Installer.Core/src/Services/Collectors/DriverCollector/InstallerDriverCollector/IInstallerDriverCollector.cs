/*
 * Exposes the installer's INF files as an AsyncLazy collection of IInfFile.
 */
using Installer.Core.Models;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using System.Collections.Generic;

namespace Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector
{
    public interface IInstallerDriverCollector
    {
        AsyncLazy<ICollection<IInfFile>> InstallerInfFiles { get; }
    }
}
