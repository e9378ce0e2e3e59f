/*
 * System class INF file; it adds nothing and passes the info set to InfFileBase.
 */
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileType
{
    public class SystemInfFile : InfFileBase, IInfFile
    {
        public SystemInfFile(InfFileInfoSet infInfoSet) : base(infInfoSet)
        {
        }
    }
}
