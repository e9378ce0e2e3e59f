/*
 * INF files from the driver store, each set wrapped in AsyncLazy: all Intel ones, Intel display
 * ones and Intel audio ones.
 */
using Installer.Core.Models;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using System.Collections.Generic;

namespace Installer.Core.Services.Collectors.DriverCollector
{
    public interface IDriverStoreDriverCollector
    {
        AsyncLazy<ICollection<IInfFile>> IntelInfFiles { get; }
        AsyncLazy<ICollection<DisplayInfFile>> IntelDisplayInfFiles { get; }
        AsyncLazy<ICollection<MediaInfFile>> IntelAudioInfFiles { get; }
    }
}
