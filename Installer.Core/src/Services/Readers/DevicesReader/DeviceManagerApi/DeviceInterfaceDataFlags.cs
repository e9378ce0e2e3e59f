/*
 * Bit flags 1, 2 and 4 that combine, e.g. Active|Default is 3.
 */
using System;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceManagerApi
{
    [Flags]
    public enum DeviceInterfaceDataFlags
    {
        Active = 0x00000001,
        Default = 0x00000002,
        Removed = 0x00000004
    }
}
