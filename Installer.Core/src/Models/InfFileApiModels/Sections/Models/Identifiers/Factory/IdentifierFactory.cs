/*
 * Turns a raw hardware or compatible ID string into an identifier object, choosing the PCI type
 * when the string carries both vendor and device parts.
 */
using System;
using System.Threading.Tasks;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;

namespace Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.Factory
{
    public class IdentifierFactory : IIdentifierFactory
    {
        public Task<IIdentifier> CreateIdentifierAsync(string identifier)
        {
            // Runs the same synchronous check on the thread pool.
            return Task.Run(() => CreateIdentifier(identifier));
        }

        /// <summary>
        /// A PCI identifier with vendor and device parts, else a plain one.
        /// </summary>
        public IIdentifier CreateIdentifier(string identifier)
        {
            if (identifier == null) throw new ArgumentNullException(nameof(identifier));

            // For example, "PCI\VEN_8086&DEV_1234" gives a PciDeviceIdentifier, while
            // "PCI\CC_0300" or any HDAUDIO ID gives a DeviceIdentifier.
            return identifier.StartsWith(Installer.Core.Constants.EnumeratorForPciDevices + "\\", StringComparison.OrdinalIgnoreCase)
                   && identifier.Contains("VEN_", StringComparison.OrdinalIgnoreCase)
                   && identifier.Contains("DEV_", StringComparison.OrdinalIgnoreCase)
                ? new PciDeviceIdentifier(identifier)
                : new DeviceIdentifier(identifier);
        }
    }
}
