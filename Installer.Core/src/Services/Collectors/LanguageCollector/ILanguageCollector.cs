/*
 * Culture information: default, environment and installer cultures, of which only the installer
 * culture is settable, plus supported cultures and a method listing available ones.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Installer.Core.Services.Collectors.LanguageCollector
{
    public interface ILanguageCollector
    {
        CultureInfo DefaultCulture { get; }

        CultureInfo EnvironmentCulture { get; }

        ICollection<CultureInfo> SupportedCultures { get; }

        CultureInfo InstallerCulture { get; set; }

        ICollection<CultureInfo> CollectAvailableCultures();
    }
}
