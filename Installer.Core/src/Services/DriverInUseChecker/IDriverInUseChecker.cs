/*
 * Asynchronously tells whether any device uses the driver at an INF path.
 */
using System.Threading.Tasks;

namespace Installer.Core.Services.DriverInUseChecker
{
    public interface IDriverInUseChecker
    {
        Task<bool> IsDriverInUseByAnyDeviceAsync(string infFilePath);
    }
}
