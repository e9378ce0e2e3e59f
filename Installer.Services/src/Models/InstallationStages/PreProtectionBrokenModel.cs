namespace Installer.Models.InstallationStages
{
    /// <summary>
    /// The warning asked before installing when a pre-install check is broken.
    /// </summary>
    public class PreProtectionBrokenModel
    {
        public string Header { get; set; }

        public string Description { get; set; }

        public bool IsYesButtonVisible { get; set; }

        public bool IsNoButtonVisible { get; set; }
    }
}
