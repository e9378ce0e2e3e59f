/*
 * Parses raw command-line arguments into Switches, keeps the raw arguments and a nullable parse
 * result type, and builds or shows help text, optionally with a custom error message.
 */
using CommandLine;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;
using System.Collections.Generic;

namespace Installer.Core.Services.CommandLineArgsParser
{
    public interface IArgsParserService
    {
        Switches ParsedSwitches { get; }

        ICollection<string> RawArgs { get; }

        ParserResultType? ParserSummaryResult { get; }

        string GenerateHelpText();

        string GenerateHelpText(string customErrorMsg);

        void DisplayHelp();

        void ParseResult();
    }
}
