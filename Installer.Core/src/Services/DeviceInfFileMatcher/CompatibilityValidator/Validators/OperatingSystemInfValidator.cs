/*
 * Filters an INF file's models sections down to those the running system can use, checking each
 * section's architecture and version decoration against the live host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;

namespace Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators
{
    public class OperatingSystemInfValidator : IOperatingSystemInfValidator
    {
        /// <summary>
        /// A section without decoration fits; a decorated one must name this system's
        /// architecture, if any, and no later version and build than this system's.
        /// </summary>
        public ICollection<ModelsSection> GetModelsSectionsSupportingOs(IInfFile infFile)
        {
            if (infFile == null) throw new ArgumentNullException(nameof(infFile));

            return infFile.ModelsSections.Where(IsSupportedByOs).ToList();
        }

        private static bool IsSupportedByOs(ModelsSection modelsSection)
        {
            if (modelsSection.TargetOsDecoration == null)
            {
                return true;
            }

            if (modelsSection.Architecture != null && !modelsSection.Architecture.Equals(OsArchitecture, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var osVersion = Environment.OSVersion.Version;
            var requiredVersion = new Version(modelsSection.MajorVersion ?? 0, modelsSection.MinorVersion ?? 0, modelsSection.BuildNumber ?? 0);
            // Missing decoration parts count as zero, and the host's build is raised to at least
            // zero so the three-part Version never gets a negative part; for example, a section
            // asking 10.0.19041 passes on 10.0.22000 but fails on 6.3.9600.
            return requiredVersion <= new Version(osVersion.Major, osVersion.Minor, Math.Max(osVersion.Build, 0));
        }

        /// <summary>
        /// Maps the OS architecture to INF-style names; any other value falls back to the enum's
        /// own name, which only matches a section spelled the same way, compared without case.
        /// </summary>
        private static string OsArchitecture => RuntimeInformation.OSArchitecture switch
        {
            Architecture.X64 => "amd64",
            Architecture.X86 => "x86",
            Architecture.Arm64 => "arm64",
            Architecture.Arm => "arm",
            var other => other.ToString()
        };
    }
}
