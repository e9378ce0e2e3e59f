using Installer.Core.Models.InfFileApiModels.Sections.DestinationDirs;
using Installer.Core.Models.InfFileApiModels.Sections.Version;
using Installer.Core.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Models.InfFileApiModels.Sections.Manufacturer;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;
using Installer.Core.WindowsApi.SetupApi;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileType
{
    /// <summary>
    ///     Implements basic behavior of IInfFile for the types that implement it.
    /// </summary>
    /// <seealso cref="IInfFile" />
    public abstract class InfFileBase
    {
        /// <summary>
        /// Lazy caches: each section or value is read from the file on first use and kept
        /// afterwards.
        /// </summary>
        private bool?                     _isIntelManufacturer = null;
        /// <summary>
        /// Starts empty rather than null; an empty list is treated as not yet loaded.
        /// </summary>
        private ICollection<ModelsSection> _modelsSections     = new List<ModelsSection>();
        private System.Version            _version             = null;

        private VersionSection                      _versionSection      = null;
        private ManufacturerSection                 _manufacturerSection = null;
        private DestinationDirsSection              _destinationDirsSection = null;

        /// <summary>
        ///     Initializes a new instance of the <see cref="InfFileBase" /> class.
        /// </summary>
        /// <param name="infInfoSet">The INF information set.</param>
        protected InfFileBase(InfFileInfoSet infInfoSet)
        {
            InfFileInfoSet = infInfoSet;
        }
        
        /// <summary>
        ///     Gets the INfFile information.
        /// </summary>
        public InfFileInfoSet InfFileInfoSet { get; }

        /// <summary>
        ///     Returns the file path to the INF file.
        /// </summary>
        public virtual string InfFilePath => InfFileInfoSet.InfFilePath;

        /// <summary>
        ///     Determines whether INF file is digitally signed.
        /// </summary>
        public virtual bool IsDigitalSigned => SetupApi.VerifyInfFile(InfFilePath);

        /// <summary>
        ///     Gets a value indicating whether the INF file's manufacturer is Intel.
        /// </summary>
        /// <remarks>
        ///     This is calculated using the Provider name, so it depends on what the INF file authors put there.
        /// </remarks>
        public virtual bool IsIntelManufacturer => _isIntelManufacturer ??= Constants.IntelManufacturerPossibleNames
            .Any(n => VersionSection?.Provider?.Equals(n, StringComparison.OrdinalIgnoreCase) ?? false);

        /// <summary>
        ///     Gets the INF file models sections.
        /// </summary>
        public virtual ICollection<ModelsSection> ModelsSections
        {
            get
            {
                // A file with no models sections will re-read the manufacturer section on every
                // access, since an empty result looks like not loaded.
                if (_modelsSections.Count == 0)
                {
                    _modelsSections = ManufacturerSection?.ManufacturerEntries?.SelectMany(ent => ent.ModelsSections)?.ToList() ?? new List<ModelsSection>();
                }

                return _modelsSections;
            }
        }

        /// <summary>
        ///     Gets the destination directories section.
        /// </summary>
        public virtual DestinationDirsSection DestinationDirsSection => _destinationDirsSection ??= GetDestinationDirsSection();

        /// <summary>
        ///     Gets the driver version.
        /// </summary>
        /// <remarks>
        ///     This is the Version field in DriverVer directive in [Version] section.
        ///     Example: DriverVer=12/24/2020,28.20.100.8036
        /// </remarks>
        public virtual System.Version Version
        {
            get
            {
                // A failed or missing version leaves this null, so the read is retried on the next
                // access.
                if (_version == null)
                {
                    try
                    {
                        _version = VersionSection?.DriverVer?.VersionNumber;
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception(ex, $"Something went wrong while collecting information about version of the INF file. Path = \"{InfFilePath ?? "NULL"}\".");
                    }
                }
                return _version;
            }
        }

        /// <summary>
        ///     Gets the manufacturer section.
        /// </summary>
        public virtual ManufacturerSection ManufacturerSection
        {
            get
            {
                // No try here, unlike the other sections: a read failure propagates to the caller
                // and is retried next time.
                if (_manufacturerSection == null)
                {
                    var manufacturerSectionData = InfFileSectionReader.GetInfSectionData(InfFileInfoSet, Installer.Core.Models.InfFileApiModels.Sections.Constants.ManufacturerSectionName, true);
                    _manufacturerSection = new ManufacturerSection(manufacturerSectionData, InfFileInfoSet);
                }

                return _manufacturerSection;
            }
        }

        /// <summary>
        ///     Gets the version section.
        /// </summary>
        public virtual VersionSection VersionSection
        {
            get
            {
                // On failure the error is logged and null returned; the next access tries again.
                if (_versionSection == null)
                {
                    try
                    {
                        var versionSectionData = InfFileSectionReader.GetInfSectionData(InfFileInfoSet, Installer.Core.Models.InfFileApiModels.Sections.Constants.VersionSectionName, true);
                        _versionSection = new VersionSection(versionSectionData);
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception(ex);
                    }
                }

                return _versionSection;
            }
        }

        /// <summary>
        /// Returns null on failure; because the property caches with ??=, a null result is retried
        /// on each access.
        /// </summary>
        private DestinationDirsSection GetDestinationDirsSection()
        {
            try
            {
                var destinationDirsSectionData = InfFileSectionReader.GetInfSectionData(InfFileInfoSet, Installer.Core.Models.InfFileApiModels.Sections.Constants.DestinationDirsSectionName, true);
                return new DestinationDirsSection(destinationDirsSectionData, InfFileInfoSet);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return null;
        }
    }
}
