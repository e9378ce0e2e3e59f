/*
 * A single extra check on parsed Switches, with the message to show when it fails.
 */
using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker.Checkers
{
    public interface ICustomParserChecker
    {
        bool IsParsingSuccessful(Switches switches);

        string GenerateMessageOnError();
    }
}
