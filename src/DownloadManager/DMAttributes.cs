namespace DownloadManager
{
    /// <summary>
    /// To Hold values of the attributes of the tags
    /// </summary>
    public class DMAttributes
    {
        /// <summary>
        /// Encapsulates the Url
        /// </summary>
        private string url = string.Empty;

        /// <summary>
        /// Encapsulates the DownloadID
        /// </summary>
        private string downLoadID = string.Empty;

        /// <summary>
        /// Encapsulates the FileName to be launched
        /// </summary>
        private string fileName = string.Empty;

        /// <summary>
        /// Encapsulates the LaunchShellPostInstall bit to be set
        /// </summary>
        private int launchShellPostInstall = 0;

        /// <summary>
        /// Encapsulates the ShowEULA bit to be set
        /// </summary>
        private int showEULA = 0;

        /// <summary>
        /// Initializes a new instance of the DMAttributes class.
        /// </summary>
        public DMAttributes()
        {
        }

        /// <summary>
        /// Gets or sets Url
        /// </summary>
        public string Url
        {
            // Url starts as an empty string rather than null, but the setter stores whatever it is
            // given, so null can still be assigned.
            get { return this.url; }
            set { this.url = value; }
        }

        /// <summary>
        /// Gets or sets DownLoadID
        /// </summary>
        public string DownLoadID
        {
            get { return this.downLoadID; }
            // Stored as given, with no format or uniqueness check.
            set { this.downLoadID = value; }
        }

        /// <summary>
        /// Gets or sets FileName
        /// </summary>
        public string FileName
        {
            get { return this.fileName; }
            set { this.fileName = value; }
        }

        /// <summary>
        /// Gets or sets LaunchShellPostInstall
        /// </summary>
        public int LaunchShellPostInstall
        {
            // Any int is accepted, and zero is the default when it is never set.
            get { return this.launchShellPostInstall; }
            set { this.launchShellPostInstall = value; }
        }

        /// <summary>
        /// Gets or sets ShowEULA
        /// </summary>
        public int ShowEULA
        {
            // Like LaunchShellPostInstall, this is an int that defaults to 0 and is stored without
            // a range check.
            get { return this.showEULA; }
            set { this.showEULA = value; }
        }
    }
}
