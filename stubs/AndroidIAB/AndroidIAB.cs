// Stand-in for the Android in-app billing wrapper (the component main.g_AndroidIAB holds). The store
// service is not rebuilt: billing answers "not supported", inventory queries fail, every purchase and
// consume fails and nothing is owned. Only a test's own call to TestSetBilling makes it answer otherwise.
using System.Collections.Generic;
using UnityEngine;

public class AndroidIAB : MonoBehaviour
{
	const string NotSupported = "Billing service unavailable on this device.";

	bool m_bSupport;
	bool m_bInventorySuccess;
	bool m_bPurchaseSuccess, m_bPurchaseFail;
	bool m_bConsumeSuccess, m_bConsumeFail;
	string m_Error = string.Empty;
	string m_PurchaseProductID, m_PurchaseInfo, m_PurchaseVerify;
	readonly List<string> m_ProductIds = new List<string>();
	readonly List<string> m_Titles = new List<string>();
	readonly List<string> m_Prices = new List<string>();
	readonly List<string> m_OwnProductIds = new List<string>(); // nothing is ever owned

	// Test answers (set only by TestSetBilling).
	bool m_bTestBilling;
	string[] m_TestIds, m_TestTitles, m_TestPrices;
	string m_TestInfo, m_TestVerify;

	// For tests only: from now on billing is supported, an inventory query lists these products,
	// and PurchaseItem succeeds with this purchase data when info is not null (fails otherwise).
	public void TestSetBilling(string[] productIds, string[] titles, string[] prices, string info, string verify)
	{
		m_bTestBilling = true;
		m_TestIds = productIds;
		m_TestTitles = titles;
		m_TestPrices = prices;
		m_TestInfo = info;
		m_TestVerify = verify;
	}

	public void AndroidIABInit(string publicKey)
	{
		m_bSupport = m_bTestBilling;
		m_Error = m_bSupport ? string.Empty : NotSupported;
	}

	public void AndroidIABInventory(List<string> productIds)
	{
		m_ProductIds.Clear();
		m_Titles.Clear();
		m_Prices.Clear();
		m_bInventorySuccess = m_bSupport;
		if (!m_bSupport)
		{
			m_Error = NotSupported;
			return;
		}
		for (int i = 0; i < m_TestIds.Length; i++)
		{
			if (!productIds.Contains(m_TestIds[i]))
				continue;
			m_ProductIds.Add(m_TestIds[i]);
			m_Titles.Add(m_TestTitles[i]);
			m_Prices.Add(m_TestPrices[i]);
		}
	}

	public void PurchaseItem(string productId)
	{
		m_PurchaseProductID = productId;
		m_PurchaseInfo = null;
		m_PurchaseVerify = null;
		if (m_bSupport && m_TestInfo != null && m_ProductIds.Contains(productId))
		{
			m_PurchaseInfo = m_TestInfo;
			m_PurchaseVerify = m_TestVerify;
			m_bPurchaseSuccess = true;
		}
		else
		{
			m_Error = m_bSupport ? "Purchase failed." : NotSupported;
			m_bPurchaseFail = true;
		}
	}

	public void ConsumeItem(string productId)
	{
		if (m_bSupport)
			m_bConsumeSuccess = true;
		else
		{
			m_Error = NotSupported;
			m_bConsumeFail = true;
		}
	}

	public bool GetIsSupport() { return m_bSupport; }
	public bool GetIsIventorySuccess() { return m_bInventorySuccess; }
	public bool GetIsPurchaseSuccess() { return m_bPurchaseSuccess; }
	public bool GetIsPurchaseFail() { return m_bPurchaseFail; }
	public bool GetIsConsumeSuccess() { return m_bConsumeSuccess; }
	public bool GetIsConsumeFail() { return m_bConsumeFail; }
	public string GetErrorString() { return m_Error; }

	// The form calls these once it has handled a result, to clear it.
	public void changepurchasesuccessmode() { m_bPurchaseSuccess = false; }
	public void changepurchasefailmode() { m_bPurchaseFail = false; }
	public void changeconsumesuccessmode() { m_bConsumeSuccess = false; }
	public void changeconsumefailmode() { m_bConsumeFail = false; }

	public int GetList_PurchaseCount() { return m_ProductIds.Count; }
	public string Getlist_PurchasesProductId(int i) { return m_ProductIds[i]; }
	public string Getlist_PurchasesTitle(int i) { return m_Titles[i]; }
	public string Getlist_PurchasesPrice(int i) { return m_Prices[i]; }
	public int GetList_OwnPurchaseCount() { return m_OwnProductIds.Count; }
	public string Getlist_OwnPurchaseProductId(int i) { return m_OwnProductIds[i]; }

	public string GetPurchaseProductID() { return m_PurchaseProductID; }
	public string GetPurchaseInfo() { return m_PurchaseInfo; }
	public string GetPurchaseVerify() { return m_PurchaseVerify; }
}
