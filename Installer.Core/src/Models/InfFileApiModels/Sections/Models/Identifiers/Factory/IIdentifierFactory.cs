/*
 * Builds an IIdentifier from an identifier string, with an awaitable CreateIdentifierAsync
 * alongside the synchronous CreateIdentifier.
 */
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using System.Threading.Tasks;

namespace Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.Factory
{
    public interface IIdentifierFactory
    {
        Task<IIdentifier> CreateIdentifierAsync(string identifier);

        IIdentifier CreateIdentifier(string identifier);
    }
}
