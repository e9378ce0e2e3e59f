/*
 * Graphics product family codes numbered 0 to 26, with Unknown as the implicit 0.
 */
using System;

namespace Installer.Core.Models.Enums
{
    [Flags]
    public enum GfxProductFamily : uint
    {
        Unknown,
        Skylake = 1,
        Kabylake = 2,
        Whiskeylake = 3,
        Amberlake = 4,
        Coffeelake = 5,
        Cometlake = 6,
        Willowview = 7,
        Broxton = 8,
        Geminilake = 9,
        Glenview = 10,
        Goldwaterlake = 11,
        Cannonlake = 12,
        CnxG = 13,
        Icelake = 14,
        Lakefield = 15,
        Jasperlake = 16,
        /// <summary>
        /// Shares 16 with Jasperlake, so the two are equal and converting 16 to a name cannot tell
        /// them apart.
        /// </summary>
        Elkhartlake = 16,
        Tigerlake = 17,
        Ryefield = 18,
        Dg1 = 19,
        Rocketlake = 20,
        IGFX_37 = 21,
        IGFX_38 = 22,
        IGFX_39 = 23,
        IGFX_40 = 24,
        ML = 25,
        LL = 26,
};
}
