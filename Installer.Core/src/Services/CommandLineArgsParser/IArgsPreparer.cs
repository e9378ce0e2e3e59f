/*
 * Takes the raw argument collection and returns a prepared one.
 */
using System.Collections.Generic;

namespace Installer.Core.Services.CommandLineArgsParser
{
    public interface IArgsPreparer
    {
        ICollection<string> PrepareRawArgs(ICollection<string> rawArgs);
    }
}
