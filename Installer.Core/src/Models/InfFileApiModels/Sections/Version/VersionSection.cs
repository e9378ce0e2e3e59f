/*
 * Reads the [Version] section into its provider, class, catalog and DriverVer values, taking the
 * first value of the first line with a matching key.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Installer.Core.Models.InfFileApiModels.Sections.Version
{
    /// <summary>
    /// The [Version] section of an INF file.
    /// </summary>
    public class VersionSection
    {
        public VersionSection(SectionBase section)
        {
            SectionBase = section ?? throw new ArgumentNullException(nameof(section));
            // Keys match without case. A missing key gives null, and a repeated key yields only
            // its first line.
            Provider = GetValue("Provider");
            Class = GetValue("Class");
            ClassGuid = GetValue("ClassGuid");
            CatalogFile = GetValue("CatalogFile");

            var driverVer = section.Directives.FirstOrDefault(d => string.Equals(d.Key, "DriverVer", StringComparison.OrdinalIgnoreCase));
            if (driverVer != null)
            {
                // Only the first DriverVer line is used; its first field is the date and its
                // second the version.
                DriverVer = new DriverVer(driverVer.Values.FirstOrDefault(), driverVer.Values.ElementAtOrDefault(1));
            }
        }

        public SectionBase SectionBase { get; }

        public string Provider { get; }

        public string Class { get; }

        public string ClassGuid { get; }

        public string CatalogFile { get; }

        public DriverVer DriverVer { get; }

        private string GetValue(string key)
        {
            return SectionBase.Directives.FirstOrDefault(d => string.Equals(d.Key, key, StringComparison.OrdinalIgnoreCase))?.Values.FirstOrDefault();
        }
    }

    /// <summary>
    /// DriverVer=12/24/2020,28.20.100.8036: the driver's date and version number.
    /// </summary>
    public class DriverVer
    {
        public DriverVer(string date, string versionNumber)
        {
            // The date must be month/day/year with a four-digit year, and one-digit months and
            // days are accepted, so "1/5/2021" parses. Any other form, or a missing date, throws
            // out of the constructor. A missing version gives null.
            Date = DateTime.ParseExact(date, "M/d/yyyy", CultureInfo.InvariantCulture);
            VersionNumber = string.IsNullOrEmpty(versionNumber) ? null : System.Version.Parse(versionNumber);
        }

        public DateTime Date { get; }

        public System.Version VersionNumber { get; }
    }
}
