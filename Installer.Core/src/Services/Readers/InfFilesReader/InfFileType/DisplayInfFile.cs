using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileType
{
    /// <summary>
    ///     Implements IInfFile interface
    ///     <para>Used to represent the INF file that has display class device setup id</para>
    /// </summary>
    /// <seealso cref="InfFileBase" />
    /// <seealso cref="IInfFile" />
    public class DisplayInfFile : InfFileBase, IInfFile
    {
        /// <summary>
        /// Null means not yet computed; each value is worked out on first access and cached for the
        /// object's life.
        /// </summary>
        private GraphicsInfFileType? _graphicsInfFileType;
        private bool? _isIntelGfxDriver;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DisplayInfFile" /> class.
        /// </summary>
        /// <param name="infInfoSet">The INF information set.</param>
        public DisplayInfFile(InfFileInfoSet infInfoSet)
            : base(infInfoSet)
        {
        }

        /// <summary>
        ///     Gets a value indicating whether the INF file is intel graphics INF file.
        /// </summary>
        public bool IsIntelGfxDriver => _isIntelGfxDriver ??= IsIntelManufacturer && IsGfxDriver;

        /// <summary>
        ///     Gets the type of the graphics INF file.
        /// </summary>
        public GraphicsInfFileType GraphicsInfFileType
        {
            get
            {
                if (!_graphicsInfFileType.HasValue)
                {
                    // Only the directive keys of the package info section are used; their values
                    // are ignored.
                    var packageKeys = InfFileSectionReader.GetInfSectionData(InfFileInfoSet, Installer.Core.Models.InfFileApiModels.Sections.Constants.PackageInfoSectionName, true)
                    .Directives.Select(dir => dir.Key).ToList();

                    // DCH is tested before DC, so a file listing both keys is classed as DCH.
                    if (packageKeys.Any(key => key.Equals("DCH", System.StringComparison.OrdinalIgnoreCase)))
                    {
                        _graphicsInfFileType = GraphicsInfFileType.Dch;
                    }
                    else if (packageKeys.Any(key => key.Equals("DC", System.StringComparison.OrdinalIgnoreCase)))
                    {
                        _graphicsInfFileType = GraphicsInfFileType.Dc;
                    }
                    else
                    {
                        _graphicsInfFileType = GraphicsInfFileType.Unknown;
                    }
                }

                // Always set by one of the branches above, so Value cannot throw here.
                return _graphicsInfFileType.Value;
            }
        }

        /// <summary>
        ///     Determines whether the graphics INF file is legacy INF file type (not displaly connect).
        /// </summary>
        /// <returns>
        ///   <c>true</c> if INF file is legacy graphics INF file type; otherwise, <c>false</c>.
        /// </returns>
        public bool IsLegacyInfFile()
        {
            // Both DC and Unknown count as legacy; only DCH does not.
            return GraphicsInfFileType != GraphicsInfFileType.Dch;
        }

        /// <summary>
        /// Matches on the end of the full path without case, so a listed name also matches any
        /// longer file name ending with it.
        /// </summary>
        private bool IsGfxDriver => Constants.GraphicsDriverInfFileNames.Any((n) => InfFilePath.EndsWith(n, System.StringComparison.OrdinalIgnoreCase));
    }
}
