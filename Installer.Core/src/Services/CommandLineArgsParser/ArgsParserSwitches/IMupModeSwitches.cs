/*
 * Declares a hidden -v option taking a string value for the CommandLine parser.
 */
using CommandLine;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches
{
    public interface IMupModeSwitches
    {
        [Option('v', MetaValue = "MupCmd", Hidden = true)] string SpecialMupMode { get; set; }
    }
}
