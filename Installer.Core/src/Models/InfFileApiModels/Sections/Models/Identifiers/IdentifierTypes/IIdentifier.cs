/*
 * A device identifier that exposes its Enumerator and a string form.
 */
namespace Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes
{
    public interface IIdentifier
    {
        string Enumerator { get; }

        string ToString();
    }
}
