using System.Collections.Generic;

namespace Installer.Core.Models.InfFileApiModels.Directives
{
    /// <summary>
    /// One line of an INF section: "Key = value1, value2". A line without "=" takes its first
    /// field as its key and keeps every field as a value.
    /// </summary>
    public class DirectiveBase
    {
        public string Key { get; set; }

        public IList<string> Values { get; set; } = new List<string>();

        public string SectionName { get; set; }
    }
}
