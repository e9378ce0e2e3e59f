/*
 * Applies a DisplaySetting to the display and reports the outcome as an IOperationResult.
 */
using Installer.Core.Models;
using Installer.Core.Models.Results;

namespace Installer.Core.Services.SpecialModeServices.DisplaySettingService
{
    public interface IDisplayResolutionSetter
    {
        IOperationResult ApplyDisplaySetting(DisplaySetting setting);
    }
}
