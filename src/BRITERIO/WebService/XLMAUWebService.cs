namespace BRITERIO.WebService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="XLMAUWebServiceSoap", Namespace="http://tempuri.org/")]
    public partial class XLMAUWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public XLMAUWebService() {
            this.Url = global::BRITERIO.Properties.Settings.Default.XLMAUClient_WebService_XLMAUWebService;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/checkForUpdate1", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string checkForUpdate1(string upgradeCode, string languageID, int version, string customData) {
            object[] results = this.Invoke("checkForUpdate1", new object[] {
                        upgradeCode,
                        languageID,
                        version,
                        customData});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/checkForUpdate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string checkForUpdate(string upgradeCode, string languageID, int version, string customData, string currentOfferingVersionId) {
            object[] results = this.Invoke("checkForUpdate", new object[] {
                        upgradeCode,
                        languageID,
                        version,
                        customData,
                        currentOfferingVersionId});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CheckForOfferingChange", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CheckForOfferingChange(string currentOfferingVersionId) {
            object[] results = this.Invoke("CheckForOfferingChange", new object[] {
                        currentOfferingVersionId});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetLatestDSCBrandingInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSCPackageResult GetLatestDSCBrandingInfo(DSCBrandingParams objDSCBrandingParams) {
            object[] results = this.Invoke("GetLatestDSCBrandingInfo", new object[] {
                        objDSCBrandingParams});
            return ((DSCPackageResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetLatestDSCBrandingInfoTestPage", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DSCPackageResult GetLatestDSCBrandingInfoTestPage(DSCBrandingParams objDSCBrandingParams, string serviceUrl) {
            object[] results = this.Invoke("GetLatestDSCBrandingInfoTestPage", new object[] {
                        objDSCBrandingParams,
                        serviceUrl});
            return ((DSCPackageResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateDownloadCounter", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateDownloadCounter(string siteGuid, string downloadID) {
            this.Invoke("UpdateDownloadCounter", new object[] {
                        siteGuid,
                        downloadID});
        }
    }
}
