namespace DownloadManager
{
    using System;
    using System.Configuration;
    using System.Diagnostics;
    using System.ServiceProcess;
    using Obrefen.CWW.CWWLib;

    /// <summary>
    /// Reaches the installed product's service, which serves its settings over .NET Remoting at
    /// the addresses in the application configuration
    /// </summary>
    public class GlobalSettingsChannel
    {
        /// <summary>
        /// False when the service is missing, not running, or can't be asked
        /// </summary>
        public bool DoServiceExistAndRunning(string serviceName)
        {
            try
            {
                using (ServiceController controller = new ServiceController(serviceName))
                    return controller.Status == ServiceControllerStatus.Running;
            }
            catch (Exception e)
            {
                DMEventLog.WriteEvent("Service " + serviceName + " can not be asked: " + e.Message, EventLogEntryType.Information);
                return false;
            }
        }

        /// <summary>
        /// The global settings of the installed product, or null when its service does not answer
        /// </summary>
        public IGlobalSettings GetGlobalSettingsChannel()
        {
            try
            {
                IGlobalSettings globalSettings = (IGlobalSettings)Activator.GetObject(typeof(IGlobalSettings), ConfigurationManager.AppSettings["GlobalSettingsURL"]);
                // The proxy connects on its first call, so one value is read to know the service answers.
                string siteGUID = globalSettings.gs_SiteGUID;
                return globalSettings;
            }
            catch (Exception e)
            {
                DMEventLog.WriteEvent("Global settings channel: " + e.Message, EventLogEntryType.Information);
                return null;
            }
        }

        /// <summary>
        /// The application settings of the installed product, or null when its service does not answer
        /// </summary>
        public IApplicationSettings GetApplicationSettingsChannel()
        {
            try
            {
                IApplicationSettings applicationSettings = (IApplicationSettings)Activator.GetObject(typeof(IApplicationSettings), ConfigurationManager.AppSettings["ApplicationSettingsURL"]);
                string selectedLanguage = applicationSettings.as_SelectedLanguage;
                return applicationSettings;
            }
            catch (Exception e)
            {
                DMEventLog.WriteEvent("Application settings channel: " + e.Message, EventLogEntryType.Information);
                return null;
            }
        }
    }
}
