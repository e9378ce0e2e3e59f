/*
 * Holds the names of the fixed INF sections as plain strings, written without their square
 * brackets.
 */
namespace Installer.Core.Models.InfFileApiModels.Sections
{
    public static class Constants
    {
        public const string VersionSectionName = "Version";

        public const string ManufacturerSectionName = "Manufacturer";

        public const string DestinationDirsSectionName = "DestinationDirs";

        public const string PackageInfoSectionName = "PackageInfo";
    }
}
