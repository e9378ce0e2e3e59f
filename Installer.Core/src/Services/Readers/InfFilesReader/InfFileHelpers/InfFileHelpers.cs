/*
 * Opens INF files through SetupApi and reads their sections. InfFileInfoSet holds the native INF
 * handle and reopens it whenever the handle is read after disposal or while it is still zero. The
 * static helpers use SetupApi.GetLineCount, treating -1 as a missing section and 0 as an empty
 * one. Each helper logs exceptions and returns a fallback value (an empty SectionBase, null or an
 * empty list) instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Directives;
using Installer.Core.Models.InfFileApiModels.Sections;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.SetupApi;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers
{
    public partial class InfFileInfoSet : IDisposable
    {
        private IntPtr _infHandle;

        public InfFileInfoSet(string infFilePath)
        {
            InfFilePath = infFilePath;
            // Goes through the property setter, so the file is opened as soon as the object is
            // built.
            InfHandle = SetupApi.OpenInfFile(InfFilePath);
        }

        public string InfFilePath { get; }

        public IntPtr InfHandle
        {
            get
            {
                // Reading the handle after Dispose opens the file again and clears Disposed, so
                // the object has to be disposed again to release the new handle. A zero handle
                // from a failed open is retried on every read.
                if (Disposed || _infHandle == IntPtr.Zero)
                {
                    _infHandle = SetupApi.OpenInfFile(InfFilePath);
                    Disposed = false;
                }

                return _infHandle;
            }
            set => _infHandle = value;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool Disposed { get; private set; }

        /// <summary>
        /// Release runs only on explicit disposal, and only once until the handle is reopened. The
        /// finalizer passes false, so it releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !Disposed)
            {
                Disposed = true;
                Release();
            }
        }

        ~InfFileInfoSet()
        {
            Dispose(false);
        }
    }

    public static class InfFileSectionReader
    {
        /// <summary>
        /// Builds a SectionBase from every line of a section, tags each directive with the section
        /// name and passes isKeyField to each line read. A missing section gives a SectionBase with
        /// only its name. An exception gives one with no name at all.
        /// </summary>
        public static SectionBase GetInfSectionData(InfFileInfoSet infInfoSet, string sectionName,
            bool isKeyField = true)
        {
            var directives = new List<DirectiveBase>();

            try
            {
                if (sectionName == null) throw new ArgumentNullException(nameof(sectionName));

                if (infInfoSet == null) throw new ArgumentNullException(nameof(infInfoSet));

                var linesCount = GetSectionLinesCount(infInfoSet.InfHandle, sectionName);

                if (linesCount == null) return new SectionBase() {SectionName = sectionName};

                var infContext = SetupApi.FindFirstLine(infInfoSet.InfHandle, sectionName);

                // The first line is read on its own because the loop below advances the context
                // before each read.
                var directive = SetupApi.GetSectionLine(ref infContext, isKeyField);
                if (directive != null)
                {
                    directive.SectionName = sectionName;
                    directives.Add(directive);
                }

                while (SetupApi.FindNextLine(ref infContext, linesCount.Value))
                {
                    var currentDirective = SetupApi.GetSectionLine(ref infContext, isKeyField);
                    // Lines that produce no directive are skipped, so Directives may hold fewer
                    // entries than the section has lines.
                    if (currentDirective == null) continue;
                    currentDirective.SectionName = sectionName;
                    directives.Add(currentDirective);
                }

                return new SectionBase()
                {
                    SectionName = sectionName,
                    Directives = directives
                };
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            return new SectionBase();
        }

        /// <summary>
        /// True only for a line count of exactly 0. A missing section (-1) gives false, and an
        /// error gives null.
        /// </summary>
        public static bool? IsSectionEmpty(IntPtr infHandle, string sectionName)
        {
            try
            {
                if (sectionName == null) throw new ArgumentNullException(nameof(sectionName));

                return SetupApi.GetLineCount(infHandle, sectionName) == 0;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex,
                    $"Something went wrong while checking if section is empty. SectionName = \"{sectionName ?? "NULL"}\".");
            }

            return null;
        }

        public static bool? IsSectionExist(IntPtr infHandle, string sectionName)
        {
            try
            {
                if (sectionName == null) throw new ArgumentNullException(nameof(sectionName));

                // A count of 0 still means the section exists; it just has no lines.
                return SetupApi.GetLineCount(infHandle, sectionName) != -1;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex,
                    $"Something went wrong while checking if section exists. SectionName = \"{sectionName ?? "NULL"}\".");
            }

            return null;
        }

        /// <summary>
        /// Flattens the entries of all models sections in order, skipping null entries and empty
        /// names; duplicates are kept. An error gives an empty list, which looks the same as an INF
        /// with no entries.
        /// </summary>
        public static ICollection<string> GetInstallSectionNames(IInfFile infFile)
        {
            try
            {
                if (infFile == null) throw new ArgumentNullException(nameof(infFile));

                var installSectionNames = new List<string>();

                foreach (var modelsEntry in infFile.ModelsSections.SelectMany(s => s.ModelsEntries))
                {
                    if (modelsEntry != null && !string.IsNullOrEmpty(modelsEntry.InstallSectionName))
                    {
                       installSectionNames.Add(modelsEntry.InstallSectionName);
                    }
                }

                return installSectionNames;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex,
                    $"Something went wrong while getting install section name. InfFilePath = \"{infFile?.InfFilePath ?? "NULL"}\".");
            }

            return new List<string>();
        }

        private static int? GetSectionLinesCount(IntPtr infHandle, string sectionName)
        {
            var linesCount = SetupApi.GetLineCount(infHandle, sectionName);
            if (linesCount == -1)
            {
                Logger.Warning($"The specified section does not exist. SectionName = \"{sectionName}\".");
                return null;
            }

            // An empty section only logs a warning. The count of 0 is still returned, so callers
            // go on to read the section.
            if (linesCount == 0)
            {
                Logger.Warning($"The specified section is empty. SectionName = \"{sectionName}\".");
            }

            return linesCount;
        }
    }
}
