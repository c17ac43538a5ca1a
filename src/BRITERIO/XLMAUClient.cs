/*
 * Wraps the update web service and local Windows Installer registry lookups for an auto-update
 * client. A caller sets URL (and Proxy if needed), calls CheckForUpdate to get a download
 * identifier that is stored in DownLoadID, then calls Download to stream the setup file into
 * TempSetupFile and UpdateDownloadCounter to report it. Both of those reuse the stored identifier,
 * so CheckForUpdate must run first. Progress goes out through OnDownLoadStatus, and CancelDownload
 * sets a flag that the download loop polls. The version methods find an installed product from its
 * upgrade code by looking up registry key names packed with GUIDtoGUID.
 */
using System;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using System.Management;
using System.Data;
using BRITERIO.DB;
using BRITERIO.WebService;

namespace BRITERIO
{
	/// <summary>
	/// Client to communicate on BRITERIO Auto Update Web Service
	/// </summary>
	public sealed class XLMAUClient
	{
		/// <summary>
		/// Set from the response Content-Length in Download and used as the denominator of the
		/// progress fraction.
		/// </summary>
		public long DownLoadSize;
		/// <summary>
		/// Written by both CheckForUpdate overloads, even when the value is null, and sent by
		/// Download and UpdateDownloadCounter.
		/// </summary>
		public string DownLoadID;
		/// <summary>
		/// Base address of the update site. A trailing slash is trimmed before
		/// "/XLMAUWebService.asmx" or "/DownloadFile.aspx" is appended, and a null value makes
		/// every service call fail.
		/// </summary>
		public string URL;
		/// <summary>
		/// When null, Download picks a new GUID-named .exe path. When already set, the same path is
		/// reused and overwritten, and on failure that file is deleted.
		/// </summary>
		public string TempSetupFile;
		/// <summary>
		/// Applied to each service proxy and download request only when not null;
		/// GetLatestDSCBrandingInfoTestPage ignores it.
		/// </summary>
		public IWebProxy Proxy;
		public delegate void dlgDownLoadStatus(string pvMSg, double pvPercentComplete);
		public event dlgDownLoadStatus OnDownLoadStatus;
		/// <summary>
		/// Reset at the start of each Download and polled once per buffer read.
		/// </summary>
		private bool cancelDownload;
		/// <summary>
		/// File_Delete gives up after NUM_OF_RETRIES + 2 attempts, which is five with 3.
		/// </summary>
		private int NUM_OF_RETRIES = 3;

		/// <summary>
		/// Only sets a flag, which the running Download notices after its current read.
		/// Application.DoEvents in that loop lets window messages, such as a click that calls this,
		/// run on the UI thread during the download.
		/// </summary>
		public void CancelDownload()
		{
			cancelDownload = true;
		}

		public enum enumDownLoadStatus
		{
			Connecting,
			ConnectionFailure,
			DownloadError,
			DownloadComplete,
			Downloading
		}

		/// <summary>
		/// Get the installed version of an applcation.
		/// To get the version of an applciation the applciation should have an upgrade code
		/// </summary>
		/// <param name="pvUpgradeCode">Product upgrade code</param>
		/// <returns>Installed version</returns>
		public int GetIntVersionOnUpgradeCode(string pvUpgradeCode)
		{
			// Returns 0 when no installed product is found for the upgrade code.
			string productCode = GetProductCodeOnUpgradeCode(pvUpgradeCode);
			if(productCode != null)
				return GetIntVersionOnProductCode(productCode);
			else
				return 0;
		}

		/// <summary>
		/// Get the installed version of an applcation.
		/// To get the version of an applciation the applciation should have an upgrade code
		/// </summary>
		/// <param name="pvUpgradeCode">Product upgrade code</param>
		/// <returns>Installed version</returns>
		public string GetStringVersionOnUpgradeCode(string pvUpgradeCode)
		{
			string productCode = GetProductCodeOnUpgradeCode(pvUpgradeCode);
			if(productCode != null)
				return GetStringVersionOnProductCode(productCode);
			else
				return null;
		}
		
		/// <summary>
		/// Get the installed version of an applcation.
		/// </summary>
		/// <param name="pvProductCode">Application product code(GUID)</param>
		/// <returns>Installed version</returns>
		public int GetIntVersionOnProductCode(string pvProductCode)
		{
			// 0 stays the result when the key or value is missing. OpenSubKey returns null for a
			// missing key, so GetValue throws and the catch keeps 0; a value that is not an int
			// also ends up here.
			int iVersion = 0;
			try
			{
				// GUIDtoGUID turns the product code, with or without braces and dashes, into the
				// packed key name. S-1-5-18 is the LocalSystem SID, under which per-machine
				// installations are recorded.
				string regKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\" + GUIDtoGUID(pvProductCode) + @"\InstallProperties";
				using(RegistryKey productKey = Registry.LocalMachine.OpenSubKey(regKeyPath))
					iVersion = (int)productKey.GetValue("Version");
			}
			catch {/* do nothing*/}
			return iVersion;
		}
		
		public string GetStringVersionOnProductCode(string pvProductCode)
		{
			// Null is returned on any failure, including a missing key or a DisplayVersion value
			// that is not a string.
			string strVersion = null;
			try
			{
				string regKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\" + GUIDtoGUID(pvProductCode) + @"\InstallProperties";
				using(RegistryKey productKey = Registry.LocalMachine.OpenSubKey(regKeyPath))
					strVersion = (string)productKey.GetValue("DisplayVersion");
			}
			catch {/* do nothing*/}
			return strVersion;
		}


		public static string GetProductCodeOnUpgradeCode(string pvUpgradeCode)
		{
			string productCode = null;
			try
			{
				// Key names here are packed upgrade codes, and the value names under each key are
				// the packed product codes that share that upgrade code.
				string regKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UpgradeCodes\" + GUIDtoGUID(pvUpgradeCode);
				string[] productCodes;
				using(RegistryKey upgradeKey = Registry.LocalMachine.OpenSubKey(regKeyPath))
					productCodes = upgradeKey.GetValueNames();
				// Takes the first product code whose InstallProperties holds an integer
				// VersionMajor and skips entries without it; the version number itself is never
				// compared.
				for(int i = 0; i < productCodes.Length; i++)
				{
					regKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\" + productCodes[i] + @"\InstallProperties";
					string majorVersion = null;
					try
					{
						using(RegistryKey productKey = Registry.LocalMachine.OpenSubKey(regKeyPath))
							majorVersion = ((int)productKey.GetValue("VersionMajor")).ToString();
					}
					catch{}
					if(majorVersion != null)
					{
						// GUIDtoGUID is its own inverse, so applying it to the packed name gives
						// the 32-hex-digit product code without braces or dashes, which the
						// version methods accept and pack again.
						productCode = GUIDtoGUID(productCodes[i]);
						break;
					}
				}
			}
			catch{}
			// Null if the upgrade key is missing (GetValueNames on a null key throws and is
			// caught), if the code is malformed, or if no listed product qualifies.
			return productCode;
		}
		
		/// <summary>
		/// Update the download status. This function notifies a status to calling application and all subscribers attach to this class.
		/// </summary>
		/// <param name="pvMSg">Status Message</param>
		/// <param name="pvPercentComplete">Percent of Complete</param>
		private void UpdateDownLoadStatus(string pvMSg, double pvPercentComplete)
		{
			try
			{
				// Exceptions from handlers are swallowed so a failing subscriber cannot abort a
				// download; handlers run on the calling thread.
				if(this.OnDownLoadStatus != null)
					this.OnDownLoadStatus(pvMSg, pvPercentComplete);
			}
			catch{}
		}

		/// <summary>
		/// Workaround to convert upgrade code to product code. Because both of them are GUID and they both have same format.
		/// </summary>
		/// <param name="pvGUID"></param>
		/// <returns></returns>
		private static string GUIDtoGUID(string pvGUID)
		{
            // The 32-character seed only sizes the builder, and every position is overwritten
            // below.
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder("01234567890123456789012345678901");
			// After stripping, the code must have at least 32 characters or the indexing throws;
			// callers catch that.
			pvGUID = pvGUID.Replace("-", "").Replace("{", "").Replace("}", "");
			// The first group of 8 digits is written reversed, e.g. "12345678" becomes "87654321".
			strBuilder[ 0 ] = pvGUID[ 7 ];
			strBuilder[ 1 ] = pvGUID[ 6 ];
			strBuilder[ 2 ] = pvGUID[ 5 ];
			strBuilder[ 3 ] = pvGUID[ 4 ];
			strBuilder[ 4 ] = pvGUID[ 3 ];
			strBuilder[ 5 ] = pvGUID[ 2 ];
			strBuilder[ 6 ] = pvGUID[ 1 ];
			strBuilder[ 7 ] = pvGUID[ 0 ];
			// The next two 4-digit groups are reversed too: "ABCD" becomes "DCBA" and "EF01"
			// becomes "10FE".
			strBuilder[ 8 ] = pvGUID[ 11 ];
			strBuilder[ 9 ] = pvGUID[ 10 ];
			strBuilder[ 10 ] = pvGUID[ 9 ];
			strBuilder[ 11 ] = pvGUID[ 8 ];
			strBuilder[ 12 ] = pvGUID[ 15 ];
			strBuilder[ 13 ] = pvGUID[ 14 ];
			strBuilder[ 14 ] = pvGUID[ 13 ];
			strBuilder[ 15 ] = pvGUID[ 12 ];
			// The remaining 16 digits are swapped in pairs, so "23456789ABCDEF01" becomes
			// "32547698BADCFE10" and {12345678-ABCD-EF01-2345-6789ABCDEF01} packs to
			// "87654321DCBA10FE32547698BADCFE10".
			strBuilder[ 16 ] = pvGUID[ 17 ];
			strBuilder[ 17 ] = pvGUID[ 16 ];
			strBuilder[ 18 ] = pvGUID[ 19 ];
			strBuilder[ 19 ] = pvGUID[ 18 ];
			strBuilder[ 20 ] = pvGUID[ 21 ];
			strBuilder[ 21 ] = pvGUID[ 20 ];
			strBuilder[ 22 ] = pvGUID[ 23 ];
			strBuilder[ 23 ] = pvGUID[ 22 ];
			strBuilder[ 24 ] = pvGUID[ 25 ];
			strBuilder[ 25 ] = pvGUID[ 24 ];
			strBuilder[ 26 ] = pvGUID[ 27 ];
			strBuilder[ 27 ] = pvGUID[ 26 ];
			strBuilder[ 28 ] = pvGUID[ 29 ];
			strBuilder[ 29 ] = pvGUID[ 28 ];
			strBuilder[ 30 ] = pvGUID[ 31 ];
			strBuilder[ 31 ] = pvGUID[ 30 ];
			return strBuilder.ToString();
		}

        public ReturnCheckForUpdate CheckForUpdate(string pvUpgradeCode, string pvLanguageID, int pvVersion, string pvCustomData)
        {
            ReturnCheckForUpdate returnCheckForUpdate = new ReturnCheckForUpdate();
            try
            {
				BRITERIO.WebService.XLMAUWebService XLMAUWebService = new BRITERIO.WebService.XLMAUWebService();
				XLMAUWebService.Url = URL.Trim( '/' ) + "/XLMAUWebService.asmx";
				if(Proxy != null)
					XLMAUWebService.Proxy = Proxy;                
                string strReturn = XLMAUWebService.checkForUpdate1(pvUpgradeCode, pvLanguageID, pvVersion, pvCustomData);
                // The service returns a serialized string, which ISerialized.ReadParams turns back
                // into a ReturnCheckForUpdate.
                returnCheckForUpdate = (ReturnCheckForUpdate)ISerialized.ReadParams(strReturn, returnCheckForUpdate.GetType());

				// Stored even when null, which overwrites any earlier identifier that Download and
				// UpdateDownloadCounter would use.
				this.DownLoadID = returnCheckForUpdate.DownloadID;
				// An identifier of one character or less counts as no update.
				if(returnCheckForUpdate.DownloadID != null && returnCheckForUpdate.DownloadID.Length > 1)
					returnCheckForUpdate.DownloadAvailable = true;
                return returnCheckForUpdate;
            }
            catch (Exception ex)
            {
                // Any failure, including a null URL or a service fault, is reported through the
                // result instead of being thrown.
                returnCheckForUpdate.DownloadAvailable = false;
                returnCheckForUpdate.Error = true;
                returnCheckForUpdate.ErrorDescription = ex.Message;
                return returnCheckForUpdate;
            }
        }

        public ReturnCheckForUpdate CheckForUpdate(string pvUpgradeCode, string pvLanguageID, int pvVersion, string pvCustomData, string currentOfferingVersionId)
        {
            ReturnCheckForUpdate returnCheckForUpdate = new ReturnCheckForUpdate();
            try
            {
                BRITERIO.WebService.XLMAUWebService XLMAUWebService = new BRITERIO.WebService.XLMAUWebService();
                XLMAUWebService.Url = URL.Trim('/') + "/XLMAUWebService.asmx";
                if (Proxy != null)
                    XLMAUWebService.Proxy = Proxy;                
                // Calls the five-argument checkForUpdate web method, which also takes the current
                // offering version; otherwise it works like the overload above.
                string strReturn = XLMAUWebService.checkForUpdate(pvUpgradeCode, pvLanguageID, pvVersion, pvCustomData, currentOfferingVersionId);
                returnCheckForUpdate = (ReturnCheckForUpdate)ISerialized.ReadParams(strReturn, returnCheckForUpdate.GetType());

				this.DownLoadID = returnCheckForUpdate.DownloadID;
                if (returnCheckForUpdate.DownloadID != null && returnCheckForUpdate.DownloadID.Length > 1)
					returnCheckForUpdate.DownloadAvailable = true;
                return returnCheckForUpdate;
            }
            catch (Exception ex)
            {
                returnCheckForUpdate.DownloadAvailable = false;
                returnCheckForUpdate.Error = true;
                returnCheckForUpdate.ErrorDescription = ex.Message;
                return returnCheckForUpdate;
            }
        }

        public ReturnCheckForOfferingChange CheckForOfferingChange(string currentOfferingVersionId)
        {
            ReturnCheckForOfferingChange returnCheckForUpdate = new ReturnCheckForOfferingChange();
            // Unlike CheckForUpdate, this has no catch, so network, service and parsing errors
            // reach the caller.
            BRITERIO.WebService.XLMAUWebService XLMAUWebService = new BRITERIO.WebService.XLMAUWebService();
            XLMAUWebService.Url = URL.Trim('/') + "/XLMAUWebService.asmx";
            if (Proxy != null)
                XLMAUWebService.Proxy = Proxy;
            string strReturn = XLMAUWebService.CheckForOfferingChange(currentOfferingVersionId);
            returnCheckForUpdate = (ReturnCheckForOfferingChange)ISerialized.ReadParams(strReturn, returnCheckForUpdate.GetType());
            return returnCheckForUpdate;
        }

        public BRITERIO.WebService.DSCPackageResult GetLatestDSCBrandingInfo(BRITERIO.WebService.DSCBrandingParams objDSCBrandingParams)
        {
			BRITERIO.WebService.XLMAUWebService XLMAUWebService = new BRITERIO.WebService.XLMAUWebService();
			XLMAUWebService.Url = URL.Trim( '/' ) + "/XLMAUWebService.asmx";
			XLMAUWebService.Timeout = 180000;//3 mins
			if (Proxy != null)
				XLMAUWebService.Proxy = Proxy;
			// Returns the service's result object directly, and faults propagate to the caller.
			return XLMAUWebService.GetLatestDSCBrandingInfo(objDSCBrandingParams);
        }

		public BRITERIO.WebService.DSCPackageResult GetLatestDSCBrandingInfoTestPage(BRITERIO.WebService.DSCBrandingParams objDSCBrandingParams, string serviceUrl)
		{
			BRITERIO.WebService.XLMAUWebService XLMAUWebService = new BRITERIO.WebService.XLMAUWebService();
			// Uses neither Proxy nor the longer timeout; serviceUrl is only passed through to the
			// service.
			XLMAUWebService.Url = URL.Trim( '/' ) + "/XLMAUWebService.asmx";
			return XLMAUWebService.GetLatestDSCBrandingInfoTestPage(objDSCBrandingParams, serviceUrl);
		}

		/// <summary>
		/// Download the setup file
		/// </summary>
		public void Download()
		{
			// Cleared so that a cancel left over from an earlier download does not stop this one.
			cancelDownload = false;
			this.UpdateDownLoadStatus("Downloading", 0);
			FileStream setupFile = null;
			WebResponse httpRes = null;
			try
			{
				if(TempSetupFile == null)
				{
					// AUTempFolder from the app config wins when set and not empty. It is joined
					// by plain concatenation, so it needs a trailing separator; Path.GetTempPath
					// already ends with one.
					string sTempFolder = string.Empty;
					if( System.Configuration.ConfigurationManager.AppSettings[ "AUTempFolder" ] != null )
						sTempFolder = System.Configuration.ConfigurationManager.AppSettings[ "AUTempFolder" ];
					if( String.IsNullOrEmpty( sTempFolder ) )
						sTempFolder = Path.GetTempPath();
					TempSetupFile = sTempFolder + Guid.NewGuid().ToString()+ ".exe";
				}
				// FileMode.Create truncates any existing file at a reused TempSetupFile path.
				setupFile = new FileStream(TempSetupFile, FileMode.Create, FileAccess.Write);
				// The download is addressed only by the DownLoadID stored by CheckForUpdate.
				WebRequest httpReq = HttpWebRequest.Create(URL.Trim('/') + "/DownloadFile.aspx?DownLoadID=" + this.DownLoadID);
				int iHeaderCnt = httpReq.Headers.Count;
				if(Proxy != null)
					httpReq.Proxy = Proxy;
				
				httpRes = httpReq.GetResponse();
				this.DownLoadSize = httpRes.ContentLength;	
				// An empty response is rejected as FileLengthIsZero, and the catch below deletes
				// the file just created.
				if(this.DownLoadSize == 0)
				{
					throw new DownloadException(DownloadException.DownloadExceptionTypes.FileLengthIsZero, null);
				}
				byte[] buf = new byte[2000000];

				Stream resStream = httpRes.GetResponseStream();
				int downLoadedLength = 0;
				int readLength = 0;
				do
				{
					//Handle Modified status
					Application.DoEvents();

					// Progress is the fraction written before this read, e.g. 500000 of 2000000
					// bytes gives 0.25; the final 1 is sent after the loop.
					this.UpdateDownLoadStatus("Downloading", Convert.ToDouble(downLoadedLength)/Convert.ToDouble(this.DownLoadSize));
					// Read may return fewer bytes than requested. A return of 0 marks the end of
					// the stream, and the zero-length write that follows does nothing.
					readLength = resStream.Read(buf, 0, 2000000);
					downLoadedLength += readLength;
					
					setupFile.Write(buf, 0, readLength);
					setupFile.Flush();
					// Cancellation is checked after each buffer is written, so one more chunk may
					// reach the file before stopping.
					if(this.cancelDownload)
					{
						try
						{
							httpRes.Close();
						}
						catch{}
						throw new DownloadException(DownloadException.DownloadExceptionTypes.DownloadCanceled, null);
					}
				}
				while(readLength > 0);
				
				resStream.Close();
				setupFile.Close();

				this.UpdateDownLoadStatus("Download Complete", 1d);
			}
			catch(DownloadException ex)
			{
				// The streams are closed before deleting, because an open handle would make
				// File.Delete fail; the same DownloadException is then rethrown.
				if(setupFile != null)
					setupFile.Close();
				if(httpRes != null)
					httpRes.Close();
				File_Delete(TempSetupFile);
				throw ex;
			}
			catch(Exception ex)
			{
				if(setupFile != null)
					setupFile.Close();
				if(httpRes != null)
					httpRes.Close();
				File_Delete(TempSetupFile);
				// Every other failure, such as a network error or a bad path, is wrapped as
				// OtherUnknownException with the original as the inner exception.
				throw new DownloadException(DownloadException.DownloadExceptionTypes.OtherUnknownException, ex);
			}
		}

		/// <summary>
		/// Download the setup file
		/// </summary>
		/// <param name="downloadPath">downloadPath</param>
		public void Download(string downloadPath)
		{
			// Same as Download() except that the folder comes from the parameter instead of the
			// app config, and reads use 100000-byte chunks.
			cancelDownload = false;
			this.UpdateDownLoadStatus("Downloading", 0);
			FileStream setupFile = null;
			WebResponse httpRes = null;
			try
			{
				if(TempSetupFile == null)
				{
					if( String.IsNullOrEmpty( downloadPath ) )
						downloadPath = Path.GetTempPath();
					// downloadPath is concatenated directly, so it needs a trailing separator; it
					// is ignored when TempSetupFile is already set.
					TempSetupFile = downloadPath + Guid.NewGuid().ToString()+ ".exe";
				}
				setupFile = new FileStream(TempSetupFile, FileMode.Create, FileAccess.Write);
				WebRequest httpReq = HttpWebRequest.Create(URL.Trim('/') + "/DownloadFile.aspx?DownLoadID=" + this.DownLoadID);
				int iHeaderCnt = httpReq.Headers.Count;
				if(Proxy != null)
					httpReq.Proxy = Proxy;
				
				httpRes = httpReq.GetResponse();
				this.DownLoadSize = httpRes.ContentLength;	
				if(this.DownLoadSize == 0)
				{
					throw new DownloadException(DownloadException.DownloadExceptionTypes.FileLengthIsZero, null);
				}
				byte[] buf = new byte[100000];

				Stream resStream = httpRes.GetResponseStream();
				int downLoadedLength = 0;
				int readLength = 0;
				do
				{
					//Handle Modified status
					Application.DoEvents();

					this.UpdateDownLoadStatus("Downloading", Convert.ToDouble(downLoadedLength)/Convert.ToDouble(this.DownLoadSize));
					readLength = resStream.Read(buf, 0, 100000);
					downLoadedLength += readLength;
					
					setupFile.Write(buf, 0, readLength);
					setupFile.Flush();
					if(this.cancelDownload)
					{
						try
						{
							httpRes.Close();
						}
						catch{}
						throw new DownloadException(DownloadException.DownloadExceptionTypes.DownloadCanceled, null);
					}
				}
				while(readLength > 0);
				
				resStream.Close();
				setupFile.Close();

				this.UpdateDownLoadStatus("Download Complete", 1d);
			}
			catch(DownloadException ex)
			{
				if(setupFile != null)
					setupFile.Close();
				if(httpRes != null)
					httpRes.Close();
				File_Delete(TempSetupFile);
				throw ex;
			}
			catch(Exception ex)
			{
				if(setupFile != null)
					setupFile.Close();
				if(httpRes != null)
					httpRes.Close();
				File_Delete(TempSetupFile);
				throw new DownloadException(DownloadException.DownloadExceptionTypes.OtherUnknownException, ex);
			}
		}

        public void UpdateDownloadCounter(string siteGuid)
        {
            try
            {
                BRITERIO.WebService.XLMAUWebService XLMAUWebService = new BRITERIO.WebService.XLMAUWebService();
                XLMAUWebService.Url = URL.Trim( '/' ) + "/XLMAUWebService.asmx";
                if (Proxy != null)
                    XLMAUWebService.Proxy = Proxy;
                // Reports the DownLoadID from the last CheckForUpdate together with siteGuid; any
                // failure is rethrown wrapped, with the original as the inner exception.
                XLMAUWebService.UpdateDownloadCounter(siteGuid, DownLoadID);
            }
            catch (Exception ex)
            {
                throw new System.Exception("Error during UpdateDownloadCounter", ex);
            }
        }

		/// <summary>
		/// Thrown by both Download overloads; DownloadExceptionType lets callers tell a user cancel
		/// apart from an empty file or another failure.
		/// </summary>
		public class DownloadException : Exception
		{
			public DownloadExceptionTypes DownloadExceptionType;
			public enum DownloadExceptionTypes
			{
				DownloadCanceled,
				FileLengthIsZero,
				OtherUnknownException
			}
			/// <summary>
			/// The message is the enum name, e.g. "DownloadCanceled".
			/// </summary>
			public DownloadException(DownloadExceptionTypes pvDownloadExceptionType, Exception pvInnerException):base(pvDownloadExceptionType.ToString(), pvInnerException)
			{
				DownloadExceptionType = pvDownloadExceptionType;
			}
		}



		/// <summary>
		/// Retries failed deletes with no delay and gives up silently. File.Delete does not throw
		/// for a missing file, so that case ends at once.
		/// </summary>
		public void File_Delete(string path)
		{
			bool errorFound = false;
			int retryCount = 0;
			do
			{
				try
				{
					File.Delete( path );
					errorFound = false;
				}
				catch (Exception)
				{
					errorFound = true;
					// retryCount is compared before it is incremented: failures at counts 0 to 3
					// retry and the one at 4 stops, giving at most five attempts with
					// NUM_OF_RETRIES = 3.
					if (retryCount++ > NUM_OF_RETRIES)
						errorFound = false;
				}
			}
			while (errorFound);
		}
	}
}
