/*
 * USB device INF file; it adds nothing and passes the info set to InfFileBase.
 */
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileType
{
    public class UsbDeviceInfFile : InfFileBase, IInfFile
    {
        public UsbDeviceInfFile(InfFileInfoSet infInfoSet) : base(infInfoSet)
        {
        }
    }
}
