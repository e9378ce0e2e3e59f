/*
 * Classifies a graphics device as integrated, discrete, or of unknown kind.
 */
namespace Installer.Core.Services.Readers.DevicesReader.DeviceType
{
    public enum GraphicsDeviceType
    {
        Integrated,
        Discrete,
        Unknown
    }
}
