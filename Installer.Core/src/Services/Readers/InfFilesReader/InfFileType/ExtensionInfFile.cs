using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileType
{
    /// <summary>
    ///     Implements IInfFile interface
    ///     <para>Used to represent the INF file that has extension class device setup id</para>
    /// </summary>
    /// <seealso cref="InfFileBase" />
    /// <seealso cref="IInfFile" />
    public class ExtensionInfFile : InfFileBase, IInfFile
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ExtensionInfFile" /> class.
        /// </summary>
        /// <param name="infInfoSet">The INF information set.</param>
        public ExtensionInfFile(InfFileInfoSet infInfoSet) : base(infInfoSet)
        {
        }
    }
}
