/*
 * Shows the proxy settings held in a ProxyData, lets the user change them, and on OK tests them
 * against the update server before accepting them. The constructor first loads the texts for the
 * given language into localizedStrings, which also fills the authentication list, and only then
 * copies the ProxyData values into the controls. OkButton_Click writes the control values back
 * into the same proxyData field, builds a Proxy from them and sets ValidProxy from the test
 * result. CancelProxyButton_Click only clears ValidProxy. A caller showing the form modally reads
 * the outcome from DialogResult and ValidProxy.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace DownloadManager
{
    //
    //Summary:
    //      Asks the user for the proxy to reach the update server with, when no proxy found
    //      reaches it, and tests what was entered
    //Class name:
    //      ProxyForm
    //

    public partial class ProxyForm : Form
    {
        /// <summary>
        /// Shared by both buttons: OK overwrites its fields and sets ValidProxy, while Cancel only
        /// sets ValidProxy to false.
        /// </summary>
        private ProxyData proxyData;
        private string languageID;
        private string auServerURL;
        /// <summary>
        /// Filled once by SetLocalizationUI, keyed by the element names of the chosen language;
        /// every label, message and authentication item is looked up here by that name.
        /// </summary>
        private Hashtable localizedStrings = new Hashtable();

        public ProxyForm(string languageID, ref ProxyData proxyData, string auServerURL)
        {
            this.InitializeComponent();
            this.proxyData = proxyData;
            this.languageID = languageID;
            this.auServerURL = auServerURL;
            // Has to come before the SelectedIndex assignment below, because it adds the
            // authentication items. Setting SelectedIndex to a value with no item throws
            // ArgumentOutOfRangeException, while -1 leaves the list without a selection.
            this.SetLocalizationUI(languageID);

            // The dialog opens with the current values
            this.HttpAddressTextBox.Text = proxyData.HttpAddress;
            this.HttpPortTextBox.Text = proxyData.Httpport;
            this.HttpsAddressTextBox.Text = proxyData.HttpsAddress;
            this.HttpsPortTextBox.Text = proxyData.Httpsport;
            this.ExceptionsTextBox.Text = proxyData.Exceptions;
            this.AuthenticationComboBox.SelectedIndex = proxyData.AuthenticationType;
            this.UserNameTextBox.Text = proxyData.UserName;
            this.DomainTextBox.Text = proxyData.Domain;
            this.PasswordTextBox.Text = proxyData.Password;
            this.VerifyPasswordTextBox.Text = proxyData.Verifypassword;
        }

        private void SetLocalizationUI(string languageID)
        {
            XmlDocument localizedStringDoc = new XmlDocument();
            localizedStringDoc.LoadXml(Properties.Resources.LocalizedStrings);
            // The language ID is joined onto the element name, so "1033" selects
            // /LocalizedString/Language1033. An ID with no such element makes SelectSingleNode
            // return null, and the constructor then fails with a NullReferenceException.
            XmlNodeList elementList = localizedStringDoc.SelectSingleNode("/LocalizedString/Language" + languageID).ChildNodes;
            for (int index = 0; index < elementList.Count; index++)
            {
                // When a name occurs twice, the first text is kept; without the check,
                // Hashtable.Add would throw ArgumentException on the duplicate.
                if (!this.localizedStrings.ContainsKey(elementList[index].Name))
                    this.localizedStrings.Add(elementList[index].Name, elementList[index].InnerText);
            }

            // A name missing for the language gives null from the Hashtable, and ToString then
            // throws NullReferenceException.
            this.Text = this.localizedStrings["SDE_PROXY_SETTINGS"].ToString();
            this.HttpAddressLabel.Text = this.localizedStrings["SDE_HTTP_ADDRESS"].ToString();
            this.HttpPortLabel.Text = this.localizedStrings["SDE_PORT"].ToString();
            this.HttpsAddressLabel.Text = this.localizedStrings["SDE_HTTPS_ADDRESS"].ToString();
            this.HttpsPortLabel.Text = this.localizedStrings["SDE_PORT"].ToString();
            this.ExceptionsLabel.Text = this.localizedStrings["SDE_EXCEPTIONS"].ToString();
            this.AuthenticationLabel.Text = this.localizedStrings["SDE_AUTHENTICATION"].ToString();
            this.UserNameLabel.Text = this.localizedStrings["SDE_USER_NAME"].ToString();
            this.DomainLabel.Text = this.localizedStrings["SDE_DOMAIN"].ToString();
            this.PasswordLabel.Text = this.localizedStrings["SDE_PASSWORD"].ToString();
            this.VerifyPasswordLabel.Text = this.localizedStrings["SDE_VERIFY_PASSWORD"].ToString();
            this.OkButton.Text = this.localizedStrings["SDE_OK"].ToString();
            this.CancelProxyButton.Text = this.localizedStrings["SDE_CANCEL"].ToString();

            // Each authentication type is shown by the localized string its Description names,
            // in the order of its value
            foreach (FieldInfo field in typeof(Proxy.AuthenticationType).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // BindingFlags.Static leaves out the enum's instance field value__, so only the
                // named members are listed. Each member needs a DescriptionAttribute, since [0] on
                // an empty array throws IndexOutOfRangeException.
                DescriptionAttribute description = (DescriptionAttribute)field.GetCustomAttributes(typeof(DescriptionAttribute), false)[0];
                // The position of each item matters: OkButton_Click casts SelectedIndex straight
                // to Proxy.AuthenticationType, so item n stands for the enum value n.
                this.AuthenticationComboBox.Items.Add(this.localizedStrings[description.Description].ToString());
            }
        }

        /// <summary>
        /// A password that differs from its verification is refused before anything is tested.
        /// Otherwise the values go into the ProxyData and are tested against the update server;
        /// the dialog closes on success and stays open on failure.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // This is an ordinal, case-sensitive comparison. No DialogResult is set and nothing is
            // copied, so the dialog stays open and proxyData keeps its earlier values apart from
            // ValidProxy.
            if (this.PasswordTextBox.Text != this.VerifyPasswordTextBox.Text)
            {
                this.proxyData.ValidProxy = false;
                MessageBox.Show(this.localizedStrings["SDE_PASSWORD_MISMATCH"].ToString(), this.Text);
                return;
            }

            // The values are stored before the test, so after a failed test proxyData already
            // holds what was entered, with ValidProxy false.
            this.proxyData.HttpAddress = this.HttpAddressTextBox.Text;
            this.proxyData.Httpport = this.HttpPortTextBox.Text;
            this.proxyData.HttpsAddress = this.HttpsAddressTextBox.Text;
            this.proxyData.Httpsport = this.HttpsPortTextBox.Text;
            this.proxyData.Exceptions = this.ExceptionsTextBox.Text;
            this.proxyData.AuthenticationType = this.AuthenticationComboBox.SelectedIndex;
            this.proxyData.UserName = this.UserNameTextBox.Text;
            this.proxyData.Domain = this.DomainTextBox.Text;
            this.proxyData.Password = this.PasswordTextBox.Text;
            this.proxyData.Verifypassword = this.VerifyPasswordTextBox.Text;

            // Built from proxyData after the copy above, so it uses the values just entered rather
            // than those the dialog opened with.
            Proxy proxy = new Proxy(this.auServerURL, (Proxy.AuthenticationType)this.proxyData.AuthenticationType, this.proxyData.Exceptions, this.proxyData.Domain,
                this.proxyData.iHttpport, this.proxyData.HttpAddress, this.proxyData.iHttpsport, this.proxyData.HttpsAddress, this.proxyData.Password, this.proxyData.UserName);
            string resultString;
            Proxy.ProxyErrorResultProtocol errorProtocols;
            Proxy.ProxyResult result = proxy.TestProxySettings(this.auServerURL, this.languageID, out resultString, out errorProtocols);
            this.proxyData.ValidProxy = (result == Proxy.ProxyResult.Ok);

            if (this.proxyData.ValidProxy)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // The result is added by its enum name after a space, and resultString follows it
                // with no separator.
                MessageBox.Show(this.localizedStrings["SDE_PROXY_TEST_FAILED"].ToString() + " " + result + resultString, this.Text);
            }
        }

        private void CancelProxyButton_Click(object sender, EventArgs e)
        {
            // Values written by an earlier failed OK stay in proxyData; only ValidProxy is reset.
            this.proxyData.ValidProxy = false;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
