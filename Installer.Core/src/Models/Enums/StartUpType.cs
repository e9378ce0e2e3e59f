/*
 * Where the program was launched from, ending with Undefined.
 */
namespace Installer.Core.Models.Enums
{
    public enum StartUpType
    {
        DebugVisualStudio,
        WindowsExplorer,
        CommandLinePrompt,
        WindowsPowerShell,
        Undefined
    }
}
