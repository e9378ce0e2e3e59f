/*
 * Holds every parsed switch value; any switch not given keeps false or null.
 */
using CommandLine;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches
{
    /// <summary>
    /// The installer's switches; CommandLineParser reads the option attributes from the
    /// interfaces.
    /// </summary>
    public class Switches : ISilentModeSwitches, IPassiveModeSwitches, IMupModeSwitches
    {
        public bool SilentMode { get; set; }

        public bool SilentFreshMode { get; set; }

        public bool NoExtras { get; set; }

        public bool PassiveMode { get; set; }

        public string SpecialMupMode { get; set; }

        /// <summary>
        /// Hidden keeps this switch out of the generated help text while it still parses.
        /// </summary>
        [Option("DisableDigitalSignatureVerification", Hidden = true)]
        public bool DisableDigitalSignatureVerification { get; set; }
    }
}
