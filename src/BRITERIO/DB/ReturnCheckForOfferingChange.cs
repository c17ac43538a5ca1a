using System;

namespace BRITERIO.DB
{
	/// <summary>
	/// Answer of CheckForOfferingChange: whether the offering changed, and to which version
	/// </summary>
	[Serializable]
	public class ReturnCheckForOfferingChange
	{
		public bool OfferingChanged;
		public string NewOfferingVersionId;
	}
}
