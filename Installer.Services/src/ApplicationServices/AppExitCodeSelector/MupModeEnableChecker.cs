/*
 * Reports MUP mode from the parsed command line, giving null rather than false whenever the
 * arguments did not parse or reading them failed.
 */
using System;
using CommandLine;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.ApplicationServices.AppExitCodeSelector
{
    /// <summary>
    /// MUP mode is on when the -v switch carries a value.
    /// </summary>
    public class MupModeEnableChecker : IMupModeEnableChecker
    {
        private readonly IArgsParserService _argsParserService;

        public MupModeEnableChecker(IArgsParserService argsParserService)
        {
            _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
        }

        public bool? IsEnabled()
        {
            try
            {
                // Without a successful parse there are no switch values to read, so the result is
                // unknown (null), not false.
                if (_argsParserService.ParserSummaryResult != ParserResultType.Parsed)
                {
                    return null;
                }

                // A value that is null or empty counts as off.
                return !string.IsNullOrEmpty(_argsParserService.ParsedSwitches.SpecialMupMode);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while checking if MUP mode is enabled.");
            }

            return null;
        }
    }
}
