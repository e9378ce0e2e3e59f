/*
 * Reports whether the Mup file exists.
 */
namespace Installer.Core.Services.MupHelpers.MupFileExistenceChecker
{
    public interface IMupFileExistanceChecker
    {
        bool MupFileExists { get; }
    }
}
