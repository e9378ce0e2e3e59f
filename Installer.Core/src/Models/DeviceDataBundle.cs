using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;

namespace Installer.Core.Models
{
    /// <summary>
    /// A device with the INF file it uses now and the installer's INF file that matches it.
    /// </summary>
    public class DeviceDataBundle
    {
        public IDevice Device { get; set; }

        public IInfFile InfUsedByDevice { get; set; }

        public IInfFile MatchingInstallerInf { get; set; }
    }
}
