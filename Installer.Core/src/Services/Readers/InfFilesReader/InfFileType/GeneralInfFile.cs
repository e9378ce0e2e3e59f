using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileType
{
    /// <summary>
    ///     Implements IInfFile interface.
    /// 
    ///     <para> Used to represent an INF file that has a type of INF file which is not specified.</para>
    /// </summary>
    /// <seealso cref="InfFileBase" />
    /// <seealso cref="IInfFile" />
    public class GeneralInfFile : InfFileBase, IInfFile
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="GeneralInfFile" /> class.
        /// </summary>
        /// <param name="infInfoSet">The INF information set.</param>
        public GeneralInfFile(InfFileInfoSet infInfoSet) : base(infInfoSet)
        {
        }
    }
}
