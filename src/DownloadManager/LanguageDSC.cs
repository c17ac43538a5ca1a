namespace DownloadManager
{
    /// <summary>
    /// A language of the language list: its LCID and the name shown
    /// </summary>
    public class LanguageDSC
    {
        private string languageID;

        private string languageName;

        public LanguageDSC(string id, string name)
        {
            this.languageID = id;
            this.languageName = name;
        }

        public string LanguageID
        {
            get { return this.languageID; }
        }

        public string LanguageName
        {
            get { return this.languageName; }
        }
    }
}
