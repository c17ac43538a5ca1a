// Stand-in for the installed product's contract library (Obrefen.CWW.CWWLib): only the members
// of the global and application settings that the Download Manager reads.
namespace Obrefen.CWW.CWWLib
{
    public enum databaseTypes { sql, sqlce }

    public interface IGlobalSettings
    {
        string gs_SiteGUID { get; }
        bool gs_EnableCPC { get; }
        string gs_DefaultLanguage_Number { get; }
        string gs_UpdatePreference { get; }
        databaseTypes gs_databaseType { get; }
        string gs_DatabaseServer { get; }
        string gs_DatabaseName { get; }
        string gs_ProductCode { get; }
        bool gs_XDAToXDAPE { get; }
        string gs_proxyServerHttp { get; }
        int gs_proxyPortHttp { get; }
        string gs_proxyServerHttps { get; }
        int gs_proxyPortHttps { get; }
        string gs_proxyBypass { get; }
        int gs_proxyAuthModes { get; }
        string gs_proxyUserName { get; }
        string gs_proxyDomain { get; }
        string gs_proxyPassword { get; }
    }

    public interface IApplicationSettings
    {
        string as_SelectedLanguage { get; }
    }
}
