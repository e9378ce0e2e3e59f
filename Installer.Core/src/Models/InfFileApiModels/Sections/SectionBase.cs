/*
 * A parsed INF section: its name and its directives, with the list starting empty rather than
 * null.
 */
using System.Collections.Generic;
using Installer.Core.Models.InfFileApiModels.Directives;

namespace Installer.Core.Models.InfFileApiModels.Sections
{
    public class SectionBase
    {
        public string SectionName { get; set; }

        public IList<DirectiveBase> Directives { get; set; } = new List<DirectiveBase>();
    }
}
