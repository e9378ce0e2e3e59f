/*
 * Gen9 to Gen12 as values 1 to 4, with GenUnknown as 0.
 */
using System;

namespace Installer.Core.Models.Enums
{
    [Flags]
    public enum GfxCoreFamily : uint
    {
        GenUnknown = 0,
        Gen9 = 1,
        Gen10 = 2,
        Gen11 = 3,
        Gen12 = 4,
    }
}
