/*
 * Returns a location string for the Mup file.
 */
namespace Installer.Core.Services.Locators.MupFileLocator
{
    public interface IMupFileLocator
    {
        string Locate();
    }
}
