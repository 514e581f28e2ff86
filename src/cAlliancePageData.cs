using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class cAlliancePageData
{
    /// <summary>
    /// Page data holds the alliances shown on one page, together with that page's serial number.
    /// </summary>
    public int m_iAlliancePage; /// Current alliance page
    public List<cAlliance> m_AllAlliance; /// Current alliance list

	 public int m_iAlliancePageSN;	///serialnumber
	/// <summary>
	/// constructor of class cAlliancePageData
	/// </summary>
	public cAlliancePageData()
	{
		// The list starts empty so it can be filled without a null check.
		m_AllAlliance = new List<cAlliance>();
	}

}

/* end of 'alliancepagedata.cs' */
