namespace Installer.Core.Models
{
    /// <summary>
    /// Named only by interfaces that no job calls; it holds nothing yet.
    /// </summary>
    public class DisplaySetting
    {
    }
}
