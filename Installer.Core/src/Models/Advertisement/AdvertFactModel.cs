namespace Installer.Core.Models.Advertisement
{
    /// <summary>
    /// Named only by interfaces that no job calls; it holds nothing yet.
    /// </summary>
    public class AdvertFactModel
    {
    }
}
