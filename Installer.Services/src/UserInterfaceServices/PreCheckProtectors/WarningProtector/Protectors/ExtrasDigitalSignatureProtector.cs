/*
 * Warning check, run before installing, that looks for unsigned files in the extras folder.
 * IsProtectionBrokenAsync fills _unsignedFiles, which LogMessageWhenProtectionBroken reads later,
 * so logging must follow a check and reports only that check's findings. Command-line switches or
 * MUP mode can skip the check, and a skipped check reports no problem. CreateProtectorModel gives
 * the question the user answers when the check is broken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.Locators.ExtrasLocator;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.WinTrustApi;
using Installer.Models.InstallationStages;
using Installer.Services.ApplicationServices.AppExitCodeSelector;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors
{
    /// <summary>
    /// Reports a problem when a file in the extras folder is not signed. No extras folder means
    /// nothing to check; a failing check counts as a problem.
    /// </summary>
    public class ExtrasDigitalSignatureProtector : IExtrasDigitalSignatureProtector
    {
        private readonly IExtrasLocator _extrasLocator;
        private readonly IArgsParserService _argsParserService;
        private readonly IMupModeEnableChecker _mupModeEnableChecker;
        /// <summary>
        /// Cleared at the start of each check, so it holds what the last check found.
        /// </summary>
        private readonly ICollection<string> _unsignedFiles = new List<string>();

        /// <summary>
        /// Each dependency is required; a null one throws ArgumentNullException at construction.
        /// </summary>
        public ExtrasDigitalSignatureProtector(IExtrasLocator extrasLocator, IArgsParserService argsParserService, IMupModeEnableChecker mupModeEnableChecker)
        {
            _extrasLocator = extrasLocator ?? throw new ArgumentNullException(nameof(extrasLocator));
            _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
            _mupModeEnableChecker = mupModeEnableChecker ?? throw new ArgumentNullException(nameof(mupModeEnableChecker));
        }

        public HandledExceptionType ExceptionTypeWhenCannotContinue => HandledExceptionType.ExtrasDigitalSignatureError;

        public WinExitCodes ExitCodeWhenError => WinExitCodes.EXTRAS_DIGITAL_SIGNATURE_MISSING;

        public async Task<bool> IsProtectionBrokenAsync(ICollection<DeviceDataBundle> deviceToCheck)
        {
            try
            {
                Logger.Message("Checking extras digital signature.");
                // Cleared before the skip test, so a skipped run leaves nothing for the log method
                // to report.
                _unsignedFiles.Clear();

                // A skipped check returns false, meaning not broken.
                if (IsVerificationSkipped())
                {
                    return false;
                }

                var extrasDirectory = _extrasLocator.LocateExtrasDirectory();
                if (extrasDirectory != null)
                {
                    // Signature checks run on a thread-pool thread, and only the finished list is
                    // copied into the field after the await; ConfigureAwait(false) lets the rest
                    // continue without the caller's context.
                    var unsignedFiles = await Task.Run(() => extrasDirectory.GetFiles().Where(f => !WinTrustApi.VerifyFileSignature(f.FullName)).ToList()).ConfigureAwait(false);
                    foreach (var file in unsignedFiles)
                    {
                        _unsignedFiles.Add(file.FullName);
                    }
                }

                // Example: finding two unsigned files gives true, and the log method later writes
                // two warnings.
                if (_unsignedFiles.Count > 0)
                {
                    return true;
                }

                Logger.Message("Checking extras digital signature protection has been successfully completed.");
                return false;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while checking extras digital signature protection.");
            }

            // Reached only through the catch: an exception counts as broken, and _unsignedFiles
            // may then hold nothing to log.
            return true;
        }

        public PreProtectionBrokenModel CreateProtectorModel()
        {
            // Both Yes and No buttons are shown, so this is a question to the user rather than a
            // notice.
            return new PreProtectionBrokenModel
            {
                Header = Lang.WarningView_SomethingIsNotRight,
                Description = Lang.WarningView_DriverDigitalSignatureVerificationQuestion,
                IsYesButtonVisible = true,
                IsNoButtonVisible = true
            };
        }

        public void LogMessageWhenProtectionBroken()
        {
            foreach (string file in _unsignedFiles)
            {
                Logger.Warning("The extras file is not signed digitally. Path = \"" + file + "\".");
            }
        }

        /// <summary>
        /// Skipped by the DisableDigitalSignatureVerification switch, in MUP mode and when extras
        /// are not installed.
        /// </summary>
        private bool IsVerificationSkipped()
        {
            // The first matching reason wins and is the only one logged: the switch, then MUP
            // mode, then noExtras. MUP mode counts only when IsEnabled returns true.
            string reason = _argsParserService.ParsedSwitches.DisableDigitalSignatureVerification ? "Parameter \"DisableDigitalSignatureVerification\" is enabled"
                : _mupModeEnableChecker.IsEnabled() == true ? "Mup mode is enabled"
                : _argsParserService.ParsedSwitches.NoExtras ? "Parameter \"noExtras\" is enabled"
                : null;

            if (reason != null)
            {
                Logger.Message(reason + ". Skipping digital signature check of the extras.");
            }

            return reason != null;
        }
    }
}
