/*
 * Decides before installation whether any driver package chosen for the given devices fails INF
 * verification through the SetupApi wrapper, so the user can be asked whether to go on.
 * IsProtectionBrokenAsync clears the shared _unsignedDrivers list. It returns false early when the
 * command-line switch or the Mup mode checker says to skip. Otherwise it gathers each device's
 * matching installer INF, verifies them on a thread-pool task and records every failure in the
 * list. LogMessageWhenProtectionBroken reads that same list, so it reports only what the latest
 * check found and belongs after that check. Any exception during the check is logged and counted
 * as a broken protection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.Readers.InfFilesReader.InfFileType;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.SetupApi;
using Installer.Models.InstallationStages;
using Installer.Services.ApplicationServices.AppExitCodeSelector;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors
{
    /// <summary>
    /// Warning protector whose result is true when at least one matching installer INF fails
    /// verification, and also when the check itself cannot finish.
    /// </summary>
    public class DriverDigitalSignatureProtector : IDriverDigitalSignatureProtector
    {
        private readonly IArgsParserService _argsParserService;
        private readonly IMupModeEnableChecker _mupModeEnableChecker;
        /// <summary>
        /// Cleared at the start of each check, so it holds what the last check found.
        /// </summary>
        private readonly ICollection<IInfFile> _unsignedDrivers = new List<IInfFile>();

        /// <summary>
        /// Both dependencies are required; a null argument throws at construction rather than on
        /// the first check.
        /// </summary>
        public DriverDigitalSignatureProtector(IArgsParserService argsParserService, IMupModeEnableChecker mupModeEnableChecker)
        {
            _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
            _mupModeEnableChecker = mupModeEnableChecker ?? throw new ArgumentNullException(nameof(mupModeEnableChecker));
        }
        
        /// <summary>
        /// Returns false for a skipped check or a clean pass, and true for unsigned drivers or any
        /// failure, including an empty device list or no device with a matching INF.
        /// </summary>
        public async Task<bool> IsProtectionBrokenAsync(ICollection<DeviceDataBundle> deviceToCheck)
        {
            try
            {
                LogStartingMessage();
                // Cleared before the skip test, so a skipped check also leaves nothing for
                // LogMessageWhenProtectionBroken to report.
                _unsignedDrivers.Clear();

                // A skip counts as "not broken", so no warning is shown when the switch or Mup
                // mode is on.
                if (SkipAndLogVerificationIfNeeded())
                {
                    return false;
                }

                // Throws ArgumentException when no device has a matching installer INF; the catch
                // below then makes the result true.
                ICollection<IInfFile> infFilesToCheck = GetInfFilesToCheck(deviceToCheck);

                await CollectUnsignedDriversAsync(infFilesToCheck).ConfigureAwait(false);

                // The ending message is logged only on a clean pass; a broken result returns
                // before it.
                if (_unsignedDrivers.Count > 0)
                {
                    return true;
                }

                LogEndingMessage();
                
                return false;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while checking driver digital signature protection.");
            }
            
            // Reached only after an exception, so a check that could not finish still raises the
            // warning.
            return true;
        }

        public HandledExceptionType ExceptionTypeWhenCannotContinue
        {
            get { return HandledExceptionType.FailedToContinueDriverDigitalSignatureCheck; }
        }

        public WinExitCodes ExitCodeWhenError
        {
            get { return WinExitCodes.FailedToContinueDriverDigitalSignatureCheck; }
        }

        /// <summary>
        /// The warning view offers both Yes and No, letting the user choose whether to continue
        /// with unverified drivers.
        /// </summary>
        public PreProtectionBrokenModel CreateProtectorModel()
        {
            return new PreProtectionBrokenModel
            {
                Header = Lang.WarningView_SomethingIsNotRight,
                Description = Lang.WarningView_DriverDigitalSignatureVerificationQuestion,
                IsYesButtonVisible = true,
                IsNoButtonVisible = true
            };
        }

        /// <summary>
        /// Writes one warning per driver recorded by the last IsProtectionBrokenAsync call, then
        /// the shared summary message even if the list is empty.
        /// </summary>
        public void LogMessageWhenProtectionBroken()
        {
            foreach (IInfFile currentDriver in _unsignedDrivers)
            {
                LogDriverNotSigned(currentDriver);
            }
            
            Logger.Warning(Constants.DriverDigitalSignatureMissingMessage);
        }

        /// <summary>
        /// The null test runs first so that the Count and element tests never touch a null
        /// collection.
        /// </summary>
        private static void VerifyDriversToInstallPreparation(ICollection<IInfFile> infFiles)
        {
            ThrowExceptionIfCollectionIsNull(infFiles);
            ThrowExceptionIfCollectionCountZero(infFiles);
            ThrowExceptionIfAnyOfElementIsNull(infFiles);
        }
        
        /// <summary>
        /// Devices without a matching installer INF are left out; for example three devices, one
        /// with a null MatchingInstallerInf, give two INF files to check.
        /// </summary>
        private static ICollection<IInfFile> GetInfFilesToCheck(ICollection<DeviceDataBundle> devicesToCheck)
        {
            var result = new List<IInfFile>();

            foreach (DeviceDataBundle deviceData in devicesToCheck ?? throw new ArgumentNullException(nameof(devicesToCheck)))
            {
                IInfFile matchingInstallerInf = deviceData.MatchingInstallerInf;

                if (matchingInstallerInf != null)
                {
                    result.Add(matchingInstallerInf);
                }
            }
            
            VerifyDriversToInstallPreparation(result);

            return result;
        }

        private static void ThrowExceptionIfCollectionIsNull(ICollection<IInfFile> infFiles)
        {
            if (infFiles == null)
            {
                throw new ArgumentNullException(nameof(infFiles));
            }
        }

        private static void ThrowExceptionIfCollectionCountZero(ICollection<IInfFile> infFiles)
        {
            if (infFiles.Count == 0)
            {
                throw new ArgumentException("There is no drivers matching to the specified devices.");
            }
        }

        private static void ThrowExceptionIfAnyOfElementIsNull(ICollection<IInfFile> infFiles)
        {
            if (infFiles.Any(i => i == null))
            {
                throw new InvalidOperationException("Cannot continue driver digital signature validation. At least one INF file is NULL");
            }
        }

        private static void LogDriverNotSigned(IInfFile driver)
        {
            // A null driver or path is written as NULL instead of failing while logging.
            Logger.Warning("The driver is not signed digitally. Path = \"" + (driver?.InfFilePath ?? "NULL") + "\".");
        }

        private static void LogStartingMessage()
        {
            Logger.Message("Checking drivers digital signature.");
        }
        
        private static void LogEndingMessage()
        {
            Logger.Message("Checking drivers digital signature protection has been successfully completed.");
        }

        private static void LogSkippingForMupModeEnabled()
        {
            Logger.Message("Mup mode is enabled. Skipping digital signature check of the drivers.");
        }

        private void LogSkippingForSwitchEnabled()
        {
            Logger.Message("Parameter \"DisableDigitalSignatureVerification\" is enabled. Skipping digital signature check of the drivers.");
        }

        /// <summary>
        /// The command-line switch is tested before Mup mode, so when both are on, only the switch
        /// message is logged.
        /// </summary>
        private bool SkipAndLogVerificationIfNeeded()
        {
            if (_argsParserService.ParsedSwitches.DisableDigitalSignatureVerification)
            {
                LogSkippingForSwitchEnabled();

                return true;
            }

            if (_mupModeEnableChecker.IsEnabled() == true)
            {
                LogSkippingForMupModeEnabled();

                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Verification runs on a thread-pool task; each INF for which SetupApi.VerifyInfFile
        /// returns false is added to _unsignedDrivers, and the caller awaits the task before
        /// reading the list.
        /// </summary>
        private Task CollectUnsignedDriversAsync(ICollection<IInfFile> infFilesToCheck)
        {
            return Task.Run(() =>
            {
                foreach (IInfFile infFile in infFilesToCheck.Where(drv => !SetupApi.VerifyInfFile(drv.InfFilePath)).ToList())
                {
                    _unsignedDrivers.Add(infFile);
                }
            });
        }
    }
}
