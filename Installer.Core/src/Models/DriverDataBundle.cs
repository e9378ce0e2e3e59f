/*
 * Pairs a device with one INF file in two settable properties, with no checks of its own.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceType;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;

namespace Installer.Core.Models
{
    public class DriverDataBundle
    {
        public IDevice Device { get; set; }

        public IInfFile InfFile { get; set; }
    }
}
