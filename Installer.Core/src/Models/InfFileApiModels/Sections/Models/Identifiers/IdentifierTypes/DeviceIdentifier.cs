/*
 * Wraps an identifier string so that identifiers compare equal regardless of case or concrete
 * type, and splits off the enumerator before the first backslash.
 */
using System;

namespace Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes
{
    /// <summary>
    /// A device identifier such as HDAUDIO\FUNC_01&amp;VEN_8086; identifiers compare without case.
    /// </summary>
    public class DeviceIdentifier : IIdentifier
    {
        private readonly string _identifier;

        public DeviceIdentifier(string identifier)
        {
            _identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
            int separator = identifier.IndexOf('\\');
            // With no backslash the enumerator is empty; "PCI\VEN_8086" gives "PCI".
            Enumerator = separator < 0 ? string.Empty : identifier[..separator];
        }

        public string Enumerator { get; }

        public override string ToString()
        {
            return _identifier;
        }

        public override bool Equals(object obj)
        {
            // Compares against any IIdentifier by its string, so a PCI identifier and a plain one
            // with the same text are equal. The hash uses the same case-insensitive comparer to
            // stay consistent.
            return obj is IIdentifier other && string.Equals(_identifier, other.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(_identifier);
        }
    }
}
