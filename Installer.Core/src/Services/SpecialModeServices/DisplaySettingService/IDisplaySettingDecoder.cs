/*
 * Turns a DisplaySetting into a ResCode string.
 */
using Installer.Core.Models;

namespace Installer.Core.Services.SpecialModeServices.DisplaySettingService
{
    public interface IDisplaySettingDecoder
    {
        string DecodeToResCode(DisplaySetting setting);
    }
}
