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
            return Connect<IGlobalSettings>("GlobalSettingsURL", globalSettings => globalSettings.gs_SiteGUID);
        }

        /// <summary>
        /// The application settings of the installed product, or null when its service does not answer
        /// </summary>
        public IApplicationSettings GetApplicationSettingsChannel()
        {
            return Connect<IApplicationSettings>("ApplicationSettingsURL", applicationSettings => applicationSettings.as_SelectedLanguage);
        }

        /// <summary>
        /// The proxy connects on its first call, so one value is read to know the service answers
        /// </summary>
        private T Connect<T>(string urlSetting, Func<T, string> readOneValue) where T : class
        {
            try
            {
                T settings = (T)Activator.GetObject(typeof(T), ConfigurationManager.AppSettings[urlSetting]);
                readOneValue(settings);
                return settings;
            }
            catch (Exception e)
            {
                DMEventLog.WriteEvent(typeof(T).Name + " channel: " + e.Message, EventLogEntryType.Information);
                return null;
            }
        }
    }
}
