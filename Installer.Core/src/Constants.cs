using System.IO;

namespace Installer.Core
{
    public static class Constants
    {
        public const string InfFileExtension = ".inf";

        /// <summary>
        /// Provider and manufacturer names that count as Intel, compared without case.
        /// </summary>
        public static readonly string[] IntelManufacturerPossibleNames = { "Intel", "Intel Corporation" };

        public static readonly string[] GraphicsDriverInfFileNames = { "graphics_dch.inf", "graphics_dc.inf" };

        public static readonly string[] AudioDriverInfFileNames = { "audio.inf" };

        /// <summary>
        /// The folder of an unpacked driver archive that holds the driver files.
        /// </summary>
        public const string DriverFolderSubPath = "Driver";

        public static readonly string DriverStorePathWithoutSystemDirectory = Path.Combine("Windows", "System32", "DriverStore", "FileRepository");

        public const string InstallerExtrasResourcesSourceSubDirectory = "Extras";

        public const string EnumeratorForPciDevices = "PCI";

        public const string EnumeratorForIntelAudioDevices = "INTELAUDIO";
    }
}
