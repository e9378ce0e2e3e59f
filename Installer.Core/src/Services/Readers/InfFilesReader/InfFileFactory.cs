/*
 * Turns INF file paths, or INF info sets that were already read, into typed IInfFile objects. A
 * path must be non-null, have the INF extension and exist on disk. Its info set is then built off
 * the caller's thread. The [Version] section's ClassGuid is mapped through
 * DeviceFactory.DeviceSetupClassesDefinitions to a DeviceSetupClassType, which picks a constructor
 * from InfFileCreationDefinitions; otherwise GeneralInfFile is used. Failures are logged and
 * produce null instead of throwing. The batch method runs every path concurrently and keeps only
 * non-null files whose IsIntelManufacturer is true.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Helpers;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.Version;
using Installer.Core.Services.Readers.DevicesReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.InfFilesReader
{
    /// <summary>
    ///     Implements IInfFilesFactory interface.
    ///     <para>Used to create an instance of IInfFile</para>
    /// </summary>
    /// <seealso cref="IInfFileFactory" />
    public class InfFileFactory : IInfFileFactory
    {
        /// <summary>
        ///     Creates the INF files from paths asynchronous.
        /// </summary>
        /// <param name="infFilePaths">The INF file paths.</param>
        /// <returns></returns>
        public async Task<ICollection<IInfFile>> CreateInfFilesFromPathsAsync(IEnumerable<string> infFilePaths)
        {
            // Each path's lambda can finish on a different thread, so results go into a
            // thread-safe bag, and the returned order does not follow the input order.
            ConcurrentBag<IInfFile> driverInfFiles = new();
            // A null path sequence throws from Select, because nothing here catches it. Per-path
            // failures cannot fault WhenAll, because CreateInfFileAsync catches its own exceptions
            // and returns null.
            await Task.WhenAll(infFilePaths.Select(async path =>
            {
                var newInfFile = await CreateInfFileAsync(path).ConfigureAwait(false);
                // A null result means the path was rejected or creation failed, and that failure
                // was already logged.
                if (newInfFile != null && newInfFile.IsIntelManufacturer)
                {
                    driverInfFiles.Add(newInfFile);
                }
            })).ConfigureAwait(false);
            // An empty or fully filtered input gives an empty list, not null.
            return driverInfFiles.ToList();
        }

        /// <summary>
        ///     Creates the INF file asynchronous.
        /// </summary>
        /// <param name="infFilePath">The INF file path.</param>
        /// <returns></returns>
        public async Task<IInfFile> CreateInfFileAsync(string infFilePath)
        {
            try
            {
                // Throwing here sends a null, wrongly named or missing path into the catch below,
                // so the caller gets null and a log entry naming the path.
                if (!IsInfFile(infFilePath))
                {
                    throw new InvalidOperationException("The specified infFilePath is not valid INF file.");
                }

                // Building the InfFileInfoSet runs on the thread pool, so the caller's thread is
                // not blocked while it is constructed.
                var infInfoSet = await Task.Run(() => new InfFileInfoSet(infFilePath)).ConfigureAwait(false);
                // If no creation function could be chosen, the null-conditional Invoke yields null
                // instead of throwing.
                return (await GetInfFileCreationFuncAsync(infInfoSet).ConfigureAwait(false))?.Invoke(infInfoSet);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Somethign went wrong while creating INF file using inf file path. InfFilePath =\"{infFilePath ?? "NULL"}\".");
            }

            return null;
        }

        /// <summary>
        ///     Creates the INF file asynchronous.
        /// </summary>
        /// <param name="infFileInfo">The INF file information.</param>
        /// <returns></returns>
        public async Task<IInfFile> CreateInfFileAsync(InfFileInfoSet infFileInfo)
        {
            try
            {
                if (infFileInfo == null)
                {
                    // This throw is caught just below, so a null argument ends as a logged null
                    // result rather than a propagated exception.
                    throw new ArgumentNullException(nameof(infFileInfo));
                }

                return (await GetInfFileCreationFuncAsync(infFileInfo).ConfigureAwait(false))?.Invoke(infFileInfo);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while creating INF file using InfFileInfoSet. InfFilePath = \"{infFileInfo?.InfFilePath ?? "NULL"}\".");
            }

            return null;
        }

        /// <summary>
        /// The checks short-circuit left to right, so the extension check and File.Exists never
        /// receive null.
        /// </summary>
        private static Func<string, bool> Conditions =>
            (path) =>
                path != null &&
                PathsManagementHelpers.IsCorrectExtenstion(path, Constants.InfFileExtension) &&
                File.Exists(path);

        private static bool IsInfFile(string infFilePath)
        {
            try
            {
                return Conditions.Invoke(infFilePath);
            }
            catch (Exception ex)
            {
                // An exception from the helpers is logged and counted as "not an INF file".
                Logger.Exception(ex);
            }

            return false;
        }

        private static async Task<Func<InfFileInfoSet, IInfFile>> GetInfFileCreationFuncAsync(InfFileInfoSet infInfoSet)
        {
            try
            {
                var infFileSecVersion = new VersionSection((await Task.Run(() =>
                    InfFileSectionReader.GetInfSectionData(infInfoSet, Installer.Core.Models.InfFileApiModels.Sections.Constants.VersionSectionName, true))
                    .ConfigureAwait(false)));

                // A missing or empty ClassGuid becomes Guid.Empty. A non-empty malformed value
                // makes new Guid throw; the catch below then returns null, and that file is
                // dropped.
                var infFileGuid = string.IsNullOrEmpty(infFileSecVersion.ClassGuid) ? Guid.Empty : new Guid(infFileSecVersion.ClassGuid);
                // A GUID missing from the device setup class table falls back to GeneralInfFile
                // with no warning.
                if (!DeviceFactory.DeviceSetupClassesDefinitions.ContainsKey(infFileGuid))
                {
                    return DefaultInfFileCreationDefinition;
                }

                var deviceSetupClassType = DeviceFactory.DeviceSetupClassesDefinitions[infFileGuid];
                // Here the class is known, but no specific type is registered for it, so a warning
                // is logged before falling back.
                if (!InfFileCreationDefinitions.ContainsKey(deviceSetupClassType))
                {
                    Logger.Warning($"The specified INF file is not supported by installer. InfFilePath = \"{infInfoSet.InfFilePath ?? "NULL"}\", Guid = \"{infFileGuid.ToString() ?? "NULL"}\".");
                    return DefaultInfFileCreationDefinition;
                }

                return InfFileCreationDefinitions[deviceSetupClassType];
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            // Null tells both CreateInfFileAsync overloads that no object can be built.
            return null;
        }

        /// <summary>
        /// Static initializers run in textual order, so this must stay above
        /// InfFileCreationDefinitions; otherwise the Unknown entry would capture null.
        /// </summary>
        private static readonly Func<InfFileInfoSet, IInfFile> DefaultInfFileCreationDefinition = (infFileInfo) => new GeneralInfFile(infFileInfo);

        /// <summary>
        ///     Contains definitions for creating IInfFile implementations.
        /// </summary>
        /// <remarks>
        ///     The key is the specific DeviceSetupClassType.
        ///     <para> The value is the function that returns the appropriate IInfFile type instance.</para>
        /// </remarks>
        private static readonly IDictionary<DeviceSetupClassType, Func<InfFileInfoSet, IInfFile>> InfFileCreationDefinitions =
            new Dictionary<DeviceSetupClassType, Func<InfFileInfoSet, IInfFile>>()
            {
                { DeviceSetupClassType.Display,          (infFileInfo) => new DisplayInfFile(infFileInfo) },
                { DeviceSetupClassType.Extension,        (infFileInfo) => new ExtensionInfFile(infFileInfo) },
                { DeviceSetupClassType.Media,            (infFileInfo) => new MediaInfFile(infFileInfo) },
                { DeviceSetupClassType.SoftwareComponent,(infFileInfo) => new SoftwareComponentInfFile(infFileInfo) },
                { DeviceSetupClassType.USBDevice,        (infFileInfo) => new UsbDeviceInfFile(infFileInfo) },
                { DeviceSetupClassType.System,           (infFileInfo) => new SystemInfFile(infFileInfo) },
                { DeviceSetupClassType.Unknown,           DefaultInfFileCreationDefinition }

            };
    }
}
