/*
 * Reduces a graphics product family to its core generation and keeps no state. The switch maps the
 * listed families directly. All other families go through a positional fallback that compares enum
 * values, so the result depends on the order in which GfxProductFamily declares its members.
 */
using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxCoreFamilyReader
{
    public class GfxCoreFamilyReader : IGfxCoreFamilyReader
    {
        /// <summary>
        /// Named families are mapped explicitly. Any other value falls back to its position:
        /// before Icelake gives Gen9, from Icelake up to Dg1 gives Gen11, and Dg1 or later gives
        /// Gen12. Unknown gives GenUnknown.
        /// </summary>
        public GfxCoreFamily GetCoreFamily(GfxProductFamily productFamily)
        {
            // Stays GenUnknown only for the Unknown case, which breaks out before the fallback can
            // place it by position.
            var coreFamily = GfxCoreFamily.GenUnknown;
            switch (productFamily)
            {
                case GfxProductFamily.Unknown:
                    break;
                case GfxProductFamily.Skylake:
                case GfxProductFamily.Kabylake:
                case GfxProductFamily.Coffeelake:
                case GfxProductFamily.Willowview:
                case GfxProductFamily.Broxton:
                case GfxProductFamily.Geminilake:
                case GfxProductFamily.Glenview:
                case GfxProductFamily.Goldwaterlake:
                case GfxProductFamily.Cannonlake:
                case GfxProductFamily.CnxG:
                    coreFamily = GfxCoreFamily.Gen9;
                    break;
                case GfxProductFamily.Icelake:
                case GfxProductFamily.Lakefield:
                case GfxProductFamily.Jasperlake:
                case GfxProductFamily.Rocketlake:
                case GfxProductFamily.IGFX_38:
                case GfxProductFamily.IGFX_39:
                case GfxProductFamily.IGFX_40:
                    coreFamily = GfxCoreFamily.Gen11;
                    break;
                case GfxProductFamily.Tigerlake:
                case GfxProductFamily.Dg1:
                case GfxProductFamily.IGFX_37:
                    coreFamily = GfxCoreFamily.Gen12;
                    break;
                default:
                    // Relational patterns compare the underlying enum values and are tried in
                    // order. Listed cases win over position, so Tigerlake, Dg1 and IGFX_37 give
                    // Gen12 whatever their values. A member with no case gets the generation that
                    // matches its position.
                    coreFamily = productFamily switch
                    {
                        < GfxProductFamily.Icelake => GfxCoreFamily.Gen9,
                        < GfxProductFamily.Dg1 => GfxCoreFamily.Gen11,
                        _ => GfxCoreFamily.Gen12
                    };
                    break;
            }

            return coreFamily;
        }
    }
}
