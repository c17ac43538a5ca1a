namespace DownloadManager
{
    using System.Diagnostics;

    /// <summary>
    /// Starts other programs
    /// </summary>
    public class ProcessUtil
    {
        /// <summary>
        /// Starts the program at the given path
        /// </summary>
        public void createProcess(string path)
        {
            Process.Start(path);
        }
    }
}
