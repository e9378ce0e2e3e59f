/*
 * Runs a fixed set of three warning protectors concurrently on the same device list and collects
 * those that report a broken protection. The protectors are registered in the constructor. Each
 * one's result is added to a ConcurrentBag as it completes, so the returned order is not the
 * registration order. LogMessagesAboutBrokenProtectionsAsync runs all checks again and then asks
 * each broken protector to log its details. Those details come from the state each protector
 * stored during that fresh check.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Installer.Core.Models;
using Installer.Core.Utilities.Logging;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector
{
    public class WarningPreInstallationProtector : IWarningPreInstallationProtector
    {
        /// <summary>
        /// Fixed at construction; every check goes through all three entries.
        /// </summary>
        private readonly ICollection<IWarningPreInstallProtector> _warningPreInstallProtectors = new List<IWarningPreInstallProtector>();

        public WarningPreInstallationProtector(IDriverDigitalSignatureProtector driverDigitalSignatureProtector,
            IOlderDriverInstallProtector olderDriverInstallProtector,
            IExtrasDigitalSignatureProtector extrasDigitalSignatureProtector)
        {
            _warningPreInstallProtectors.Add(driverDigitalSignatureProtector);
            _warningPreInstallProtectors.Add(olderDriverInstallProtector);
            _warningPreInstallProtectors.Add(extrasDigitalSignatureProtector);
        }
        
        public async Task<ICollection<IWarningPreInstallProtector>> GetBrokenProtectorsAsync(ICollection<DeviceDataBundle> devicesToInstall)
        {
            try
            {
                var brokenProtectorsBag = new ConcurrentBag<IWarningPreInstallProtector>();

                // All checks start together, and WhenAll waits for them all; a ConcurrentBag is
                // used because protectors may finish on different threads.
                await Task.WhenAll(_warningPreInstallProtectors.Select(async p =>
                {
                    if (await p.IsProtectionBrokenAsync(devicesToInstall).ConfigureAwait(false))
                    {
                        brokenProtectorsBag.Add(p);
                    }
                })).ConfigureAwait(false);

                return brokenProtectorsBag.ToList();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while getting broken protectors.");
            }
            
            // Reached only after an exception that escaped a protector; no protector is then
            // reported broken.
            return new List<IWarningPreInstallProtector>();
        }

        /// <summary>
        /// This method performs the checks again rather than reusing an earlier result, so each
        /// protector logs what it found on this run.
        /// </summary>
        public async Task LogMessagesAboutBrokenProtectionsAsync(ICollection<DeviceDataBundle> devicesToInstall)
        {
            ICollection<IWarningPreInstallProtector> brokenProtectors = await GetBrokenProtectorsAsync(devicesToInstall).ConfigureAwait(false);

            foreach (IWarningPreInstallProtector preInstallProtector in brokenProtectors)
            {
                preInstallProtector.LogMessageWhenProtectionBroken();
            }
        }
    }
}
