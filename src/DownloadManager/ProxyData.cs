/*
 * Holds proxy settings as plain field-backed properties: strings default to empty,
 * AuthenticationType to 0 and both flags to false. When OverwriteSetting is true, AddProxySettings
 * copies the addresses, ports, bypass list, auth mode, user name, domain and password into the
 * file.
 */
namespace DownloadManager
{
    public class ProxyData
    {
        private bool overwriteSetting = false;
        
        public bool OverwriteSetting
        {
            get { return overwriteSetting; }
            set { overwriteSetting = value; }
        }
        private string httpAddress = string.Empty;
        
        public string HttpAddress
        {
            get { return httpAddress; }
            set { httpAddress = value; }
        }
        private string httpport = string.Empty;
        
        public string Httpport
        {
            get { return httpport; }
            set { httpport = value; }
        }
        private string httpsAddress = string.Empty;
        
        public string HttpsAddress
        {
            get { return httpsAddress; }
            set { httpsAddress = value; }
        }
        private string exceptions = string.Empty;
        
        public string Exceptions
        {
            get { return exceptions; }
            set { exceptions = value; }
        }
        /// <summary>
        /// A numeric code; AddProxySettings stores it as decimal text.
        /// </summary>
        private int authenticationType = 0;
        
        public int AuthenticationType
        {
            get { return authenticationType; }
            set { authenticationType = value; }
        }
        private string userName = string.Empty;
        
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }
        private string domain = string.Empty;
        
        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }
        private string password = string.Empty;
        
        public string Password
        {
            get { return password; }
            set { password = value; }
        }
        private string verifypassword = string.Empty;
        
        public string Verifypassword
        {
            get { return verifypassword; }
            set { verifypassword = value; }
        }
        private bool validProxy = false;
        
        public bool ValidProxy
        {
            get { return validProxy; }
            set { validProxy = value; }
        }
        private string httpsport = string.Empty;

        public string Httpsport
        {
            get { return httpsport; }
            set { httpsport = value; }
        }

        /// <summary>
        /// Int representation of Https port
        /// </summary>
        public int iHttpsport
        {
            get
            {
                // Parses Httpsport on every read. Blank text gives 80. Text that int.Parse
                // rejects, such as "abc" or the overflowing "99999999999", also gives 80. "8443"
                // gives 8443.
                if (!(string.IsNullOrWhiteSpace(httpsport)))
                {
                    try
                    {
                        return int.Parse(httpsport);
                    }
                    catch { return 80; }
                }
                else return 80;
            }
            // Stores decimal text, so setting 8443 makes Httpsport "8443", which reads back
            // unchanged.
            set { httpsport = value.ToString(); }
        }

        /// <summary>
        /// Int representation of Http port
        /// </summary>
        public int iHttpport
        {
            get
            {
                // Follows the same rules as iHttpsport, so blank or unparsable Httpport reads as
                // 80.
                if (!(string.IsNullOrWhiteSpace(httpport)))
                {
                    try
                    {
                        return int.Parse(httpport);
                    }
                    catch { return 80; }
                }
                else return 80;
            }
            // Setting 8080 stores "8080" in Httpport.
            set { httpport = value.ToString(); }

            
        }
    }
}
