/*
 * Declares -s/--silent, -f/--fresh and --noExtras in one SilentMode set; CommandLineParser rejects
 * mixing options from different sets, such as -s with --passive.
 */
using CommandLine;
using Installer.Core.Resources.Languages;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches
{
    public interface ISilentModeSwitches
    {
        [Option('s', "silent", SetName = "SilentMode", HelpText = "CommandLineParser_SilentModeHelpTxt", ResourceType = typeof(Lang))]
        bool SilentMode { get; set; }

        [Option('f', "fresh", SetName = "SilentMode", HelpText = "CommandLineParser_SilentModeFreshInstallHelpTxt", ResourceType = typeof(Lang))]
        bool SilentFreshMode { get; set; }

        /// <summary>
        /// Long name only; no short letter is given.
        /// </summary>
        [Option("noExtras", SetName = "SilentMode", HelpText = "CommandLineParser_SilentModeNoExtras", ResourceType = typeof(Lang))]
        bool NoExtras { get; set; }
    }
}
