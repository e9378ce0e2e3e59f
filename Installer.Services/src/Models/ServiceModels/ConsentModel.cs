namespace Installer.Models.ServiceModels
{
    public class ConsentModel
    {
        public string ConsentHeader { get; set; }

        public string ConsentText { get; set; }

        /// <summary>
        /// Null when the consent has no details to show.
        /// </summary>
        public string ConsentDetailedText { get; set; }
    }
}
