/*
 * Parses the command line into Switches with the CommandLineParser library and builds help text
 * from the same parse. ParseResult must run first for ParsedSwitches and the summary to reflect
 * the arguments. Help text built before that uses a parse of no arguments instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommandLine;
using CommandLine.Text;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.CommandLineArgsParser
{
    public class ArgsParserService : IArgsParserService
    {
        private ParserResult<Switches> _parserResult;

        public ArgsParserService(IEnumerable<string> rawArgs)
        {
            RawArgs = rawArgs?.ToList() ?? throw new ArgumentNullException(nameof(rawArgs));
        }

        /// <summary>
        /// Empty before parsing and when parsing fails.
        /// </summary>
        public Switches ParsedSwitches { get; private set; } = new();

        public ICollection<string> RawArgs { get; }

        public ParserResultType? ParserSummaryResult { get; private set; }

        public void ParseResult()
        {
            try
            {
                _parserResult = Parse(RawArgs);
                ParserSummaryResult = _parserResult.Tag;
                // A failed parse, such as one with an unknown switch, yields fresh default
                // switches rather than partial values.
                ParsedSwitches = _parserResult is Parsed<Switches> parsed ? parsed.Value : new Switches();
            }
            catch (Exception ex)
            {
                // An exception is only logged; ParsedSwitches and ParserSummaryResult keep their
                // earlier values.
                Logger.Exception(ex, "Something went wrong while parsing command line arguments.");
            }
        }

        public string GenerateHelpText()
        {
            return GenerateHelpText(string.Empty);
        }

        /// <summary>
        /// The help text built from the switches' attributes, with the message above the options.
        /// </summary>
        public string GenerateHelpText(string customErrorMsg)
        {
            // The two identity delegates keep the library's default help and error formatting.
            var helpText = HelpText.AutoBuild(_parserResult ?? Parse(Array.Empty<string>()), h => h, e => e);
            if (!string.IsNullOrEmpty(customErrorMsg))
            {
                helpText.AddPreOptionsLine(customErrorMsg);
            }

            return helpText;
        }

        public void DisplayHelp()
        {
            Console.WriteLine(GenerateHelpText());
        }

        private static ParserResult<Switches> Parse(IEnumerable<string> args)
        {
            // HelpWriter is null so the library prints nothing itself; help appears only through
            // DisplayHelp or GenerateHelpText.
            using var parser = new Parser(settings => settings.HelpWriter = null);
            return parser.ParseArguments<Switches>(args);
        }
    }
}
