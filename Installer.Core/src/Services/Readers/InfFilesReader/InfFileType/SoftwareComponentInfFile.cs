/*
 * Software component INF file; it adds nothing and passes the info set straight to InfFileBase.
 */
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileType
{
    public class SoftwareComponentInfFile : InfFileBase, IInfFile
    {
        public SoftwareComponentInfFile(InfFileInfoSet infInfoSet) : base(infInfoSet)
        {
        }
    }
}
