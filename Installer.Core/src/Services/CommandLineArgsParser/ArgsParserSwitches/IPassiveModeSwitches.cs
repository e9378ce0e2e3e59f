/*
 * Declares the -p/--passive flag in its own option set, with help text looked up by key in the
 * Lang resources.
 */
using CommandLine;
using Installer.Core.Resources.Languages;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches
{
    public interface IPassiveModeSwitches
    {
        [Option('p', "passive", SetName = "PassiveMode", HelpText = "CommandLineParser_PassiveModeHelpTxt", ResourceType = typeof(Lang))]
        bool PassiveMode { get; set; }
    }
}
