/*
 * Media INF file that adds a cached answer to whether it is an Intel audio driver. Its path must
 * end, ignoring case, with one of the known audio INF file names, and the inherited manufacturer
 * check must also pass.
 */
using System.Linq;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileType
{
    public class MediaInfFile : InfFileBase, IInfFile
    {
        private bool? _isIntelAudioDriver;

        public MediaInfFile(InfFileInfoSet infInfoSet) : base(infInfoSet)
        {
        }

        public bool IsIntelAudioDriver
        {
            get
            {
                if (_isIntelAudioDriver.HasValue)
                {
                    return _isIntelAudioDriver.Value;
                }
                // Computed once and kept for the life of the object. The manufacturer is not
                // checked when the path does not match.
                var isIntelAudioDriver = IsAudioDriver && IsIntelManufacturer;
                _isIntelAudioDriver = isIntelAudioDriver;
                return isIntelAudioDriver;
            }
        }

        private bool IsAudioDriver => Constants.AudioDriverInfFileNames.Any(n =>
            InfFilePath.EndsWith(n, System.StringComparison.OrdinalIgnoreCase));
    }
}
