using System;

namespace BRITERIO.DB
{
	/// <summary>
	/// Answer of checkForUpdate: the download id of a newer version, if there is one
	/// </summary>
	[Serializable]
	public class ReturnCheckForUpdate
	{
		public string DownloadID;
		public bool DownloadAvailable;
		public bool Error;
		public string ErrorDescription;
	}
}
