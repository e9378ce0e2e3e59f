/*
 * Lists the display modes that are available and reads the display setting currently in effect.
 */
using System.Collections.Generic;
using Installer.Core.Models;

namespace Installer.Core.Services.SpecialModeServices.DisplaySettingService
{
    public interface IDisplaySettingReader
    {
        ICollection<DisplaySetting> EnumAvailableDisplayModes();
        DisplaySetting GetActualDisplaySetting();
    }
}
