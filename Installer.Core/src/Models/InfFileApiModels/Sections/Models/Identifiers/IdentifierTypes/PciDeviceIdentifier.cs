using System;
using System.Linq;

namespace Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes
{
    /// <summary>
    /// PCI\VEN_v&amp;DEV_d[&amp;SUBSYS_ssssvvvv][&amp;REV_r]: with a SUBSYS part it is a 4ID, with
    /// VEN and DEV only a 2ID.
    /// </summary>
    public class PciDeviceIdentifier : DeviceIdentifier
    {
        public PciDeviceIdentifier(string identifier) : base(identifier)
        {
            var parts = identifier[(identifier.IndexOf('\\') + 1)..].Split('&');
            VendorId = GetPart(parts, "VEN_");
            DeviceId = GetPart(parts, "DEV_");
            RevisionId = GetPart(parts, "REV_");

            string subSystem = GetPart(parts, "SUBSYS_");
            if (subSystem?.Length == 8)
            {
                DeviceVendorSubSystemId = subSystem[..4];
                SigDeviceVendorSubSystemId = subSystem[4..];
            }
        }

        public string VendorId { get; }

        public string DeviceId { get; }

        /// <summary>
        /// The subsystem ID, the first four digits of SUBSYS.
        /// </summary>
        public string DeviceVendorSubSystemId { get; }

        /// <summary>
        /// The subsystem vendor ID, the last four digits of SUBSYS.
        /// </summary>
        public string SigDeviceVendorSubSystemId { get; }

        public string RevisionId { get; }

        private static string GetPart(string[] parts, string prefix)
        {
            return parts.FirstOrDefault(p => p.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))?[prefix.Length..];
        }
    }
}
