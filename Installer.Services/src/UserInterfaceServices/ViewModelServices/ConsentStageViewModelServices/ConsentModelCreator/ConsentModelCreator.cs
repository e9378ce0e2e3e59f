/*
 * Builds the text model for a consent view from the registered creators. Create picks the first
 * creator whose ConsentType equals the requested type and copies its header, text and detailed
 * text into a new ConsentModel. If more than one creator has the same type, the first one
 * enumerated wins. If none matches, or anything throws (a null creator collection makes
 * FirstOrDefault throw), the problem is logged and null is returned, so callers must handle a null
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Installer.Core.Utilities.Logging;
using Installer.Models.Enums;
using Installer.Models.ServiceModels;
using Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator.Creators;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentModelCreator
{
    public class ConsentModelCreator : IConsentModelCreator
    {
        private readonly IEnumerable<IConsentCreator> _consentCreators;

        public ConsentModelCreator(IEnumerable<IConsentCreator> consentCreators)
        {
            _consentCreators = consentCreators;
        }
        
        public ConsentModel Create(ConsentType consentType)
        {
            try
            {
                // Equals on the enum value compares the requested type with each creator's type
                // until the first match.
                IConsentCreator chosenCreator = _consentCreators.FirstOrDefault(c => c.ConsentType.Equals(consentType));

                if (chosenCreator == null)
                {
                    Logger.Error($"Couldn't find consent creator for \"{consentType}\".");
                    return null;
                }
                
                return new ConsentModel
                {
                    ConsentHeader = chosenCreator.ConsentHeader,
                    ConsentText = chosenCreator.ConsentText,
                    ConsentDetailedText = chosenCreator.ConsentDetailedText
                };
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while creating consent stage model.");
            }

            // Reached only after an exception; a missing creator returns null earlier, after
            // logging an error.
            return null;
        }
    }
}
