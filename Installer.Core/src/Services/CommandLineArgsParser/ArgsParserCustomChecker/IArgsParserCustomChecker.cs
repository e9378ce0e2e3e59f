/*
 * Runs custom checks over parsed Switches and gives an error message when they fail.
 */
using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker
{
    public interface IArgsParserCustomChecker
    {
        bool IsCustomParseSuccessful(Switches switches);

        string GetErrorMessageOnError();
    }
}
