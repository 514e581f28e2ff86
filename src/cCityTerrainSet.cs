/*
 * Holds a city's terrain as two fixed-size slot arrays, one of land pieces and one of dynamic
 * objects, plus a lightmap manager, and it loads, clears and restyles their contents by slot
 * index. Each public accessor first checks the slot against the capacity fixed in the constructor
 * and returns null, false or -1 when the slot is out of range. Prefabs come from Resources and are
 * instantiated into a slot, which either replaces or reuses what is already there. ClearLand and
 * ClearAllDynamicObject destroy the scene objects unless the quick-clear flag is 1, and they drop
 * the slot references either way. Three static resource managers are shared by every instance, and
 * PreloadRefreshStart advances them one task at a time.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Object=UnityEngine.Object;

/// <summary>
/// The slot arrays are allocated once in the constructor and never resized, so every index check
/// compares against m_iLandCap or m_iDynamicCap.
/// </summary>
[Serializable]
public class cCityTerrainSet
{
	/// <summary>
	/// This field is static, so one land-prefab manager serves every cCityTerrainSet;
	/// PreloadRefreshStart picks it for PRELOAD_REFRESH_LAND.
	/// </summary>
	[NonSerialized]
	private static cMapResManagerPrefeb ms_pResMgrLand = new cMapResManagerPrefeb("cCityManager_LandResMgr", null);
	/// <summary>
	/// This is the shared manager for dynamic-object prefabs, picked for PRELOAD_REFRESH_DOBJ.
	/// </summary>
	[NonSerialized]
	private static cMapResManagerPrefeb ms_pResMgrDObj = new cMapResManagerPrefeb("cCityManager_DObjResMgr", null);
	/// <summary>
	/// This is the shared texture manager, picked for PRELOAD_REFRESH_LIGHTMAP.
	/// </summary>
	[NonSerialized]
	private static cMapResManagerTexture ms_pResMgrLgtmap = new cMapResManagerTexture(null);
	/// <summary>
	/// Each entry is created in the constructor and never replaced, so entries are never null; only
	/// their pLandObj and ppLgtList fields become null.
	/// </summary>
	private cCityLandSet[] m_ppLandList;
	/// <summary>
	/// This equals the length of m_ppLandList, so CheckLandIndex accepts 0 up to this value minus
	/// one.
	/// </summary>
	private int m_iLandCap;
	/// <summary>
	/// These slots are pre-filled the same way; clearing a slot resets its Geo and panel fields and
	/// never nulls the entry itself.
	/// </summary>
	private cCityObjSet[] m_ppDynamicList;
	private int m_iDynamicCap;
	/// <summary>
	/// SetLandID stores this value and the base area; the constructor sets both to 0.
	/// </summary>
	private int m_iLandAreaID;
	private int m_iLandBaseArea;
	private cCityLgtMapManager m_LgtmapManager;
	/// <summary>
	/// Sizes of zero or less are raised to 1, so both arrays always have at least one slot. For
	/// example, (0, 5) gives one land slot and five object slots.
	/// </summary>
	public cCityTerrainSet(int inLandListSize, int inDynamicListSize)
	{
		int landCap;
		if (inLandListSize > 0)
		{
			landCap = inLandListSize;
		}
		else
		{
			landCap = 1;
		}
		this.m_iLandCap = landCap;
		this.m_ppLandList = new cCityLandSet[this.m_iLandCap];
		int landIndex = 0;
		cCityLandSet[] ppLandList = this.m_ppLandList;
		int landCount = ppLandList.Length;
		while (landIndex < landCount)
		{
			ppLandList[landIndex] = new cCityLandSet();
			landIndex++;
		}
		int dynamicCap;
		if (inDynamicListSize > 0)
		{
			dynamicCap = inDynamicListSize;
		}
		else
		{
			dynamicCap = 1;
		}
		this.m_iDynamicCap = dynamicCap;
		this.m_ppDynamicList = new cCityObjSet[this.m_iDynamicCap];
		int dynamicIndex = 0;
		cCityObjSet[] ppDynamicList = this.m_ppDynamicList;
		int dynamicCount = ppDynamicList.Length;
		while (dynamicIndex < dynamicCount)
		{
			ppDynamicList[dynamicIndex] = new cCityObjSet();
			dynamicIndex++;
		}
		this.m_LgtmapManager = new cCityLgtMapManager(32, (int)cCityTerrainSet.e.CLEAR_DEFAULT != 0);
		this.SetLandID(0, 0);
	}
	public virtual void SetLandID(int inServerAreaID, int inServerBaseArea)
	{
		this.m_iLandAreaID = inServerAreaID;
		this.m_iLandBaseArea = inServerBaseArea;
	}
	public virtual int GetLandAreaID()
	{
		return this.m_iLandAreaID;
	}
	public virtual int GetLandBaseArea()
	{
		return this.m_iLandBaseArea;
	}
	/// <summary>
	/// The same flag goes to both clears, so a value of 1 leaves the scene objects of both lists
	/// alive while dropping the references to them.
	/// </summary>
	public virtual void ClearAllTerrainData(int inQuickClear)
	{
		this.ClearAllLand(inQuickClear);
		this.ClearAllDynamicObject(inQuickClear);
	}
	public virtual bool CheckLandIndex(int inSlot)
	{
		return inSlot >= 0 && inSlot < this.m_iLandCap;
	}
	public virtual int GetLandListSize()
	{
		return this.m_iLandCap;
	}
	/// <summary>
	/// The resource path is inPath followed by inFile, so "Land/" and "A1" load "Land/A1". A failed
	/// load returns false before the slot is touched, which leaves the old land in place. A
	/// successful load destroys the old land through ClearLand with flag 0. No light list is
	/// gathered here, so TurnLandLight has nothing to switch for land loaded this way.
	/// </summary>
	public virtual bool LoadLand(int inIndex, string inFile, string inPath)
	{
		int result;
		if (!this.CheckLandIndex(inIndex))
		{
			result = 0;
		}
		else
		{
			GameObject gameObject = (GameObject)Resources.Load(RuntimeServices.op_Addition(inPath, inFile), typeof(GameObject));
			if (null == gameObject)
			{
				return false;
			}
			this.ClearLand(inIndex, 0);
			cCityLandSet cCityLandSet = this.m_ppLandList[inIndex];
			cCityLandSet.pLandObj = (GameObject)UnityEngine.Object.Instantiate(gameObject);
			result = 1;
		}
		return result != 0;
	}
	/// <summary>
	/// This takes an already loaded prefab, such as the one cRefreshLand supplies, and replaces the
	/// slot the way LoadLand does. It also caches every Light in the instance's children so that
	/// TurnLandLight can switch them.
	/// </summary>
	public virtual bool RefreshPreloadedLand(int inIndex, object inNewPrefeb)
	{
		int result;
		if (null == inNewPrefeb)
		{
			result = 0;
		}
		else
		{
			if (!this.CheckLandIndex(inIndex))
			{
				result = 0;
			}
			else
			{
				this.ClearLand(inIndex, 0);
				cCityLandSet cCityLandSet = this.m_ppLandList[inIndex];
				cCityLandSet.pLandObj = (GameObject)UnityEngine.Object.Instantiate(inNewPrefeb as GameObject);
				cCityLandSet.ppLgtList = cCityLandSet.pLandObj.GetComponentsInChildren(typeof(Light));
				result = 1;
			}
		}
		return result != 0;
	}
	/// <summary>
	/// A flag of 1 skips Destroy and leaves the scene object alive but unreachable from this slot;
	/// any other value destroys it. Both references are cleared in either case.
	/// </summary>
	public virtual void ClearLand(int inIndex, int inClearFlag)
	{
		if (!this.CheckLandIndex(inIndex))
		{
			return;
		}
		cCityLandSet cCityLandSet = this.m_ppLandList[inIndex];
		if (1 != inClearFlag && null != cCityLandSet.pLandObj)
		{
			UnityEngine.Object.Destroy(cCityLandSet.pLandObj);
		}
		cCityLandSet.pLandObj = null;
		cCityLandSet.ppLgtList = null;
	}
	public virtual void ClearAllLand(int inClearFlag)
	{
		int index = 0;
		while (index < this.m_iLandCap)
		{
			this.ClearLand(index, inClearFlag);
			index++;
		}
	}
	/// <summary>
	/// The result is null for an out-of-range slot and for an empty slot alike.
	/// </summary>
	public virtual GameObject GetLand(int inIndex)
	{
		return (!this.CheckLandIndex(inIndex)) ? null : this.m_ppLandList[inIndex].pLandObj;
	}
	public virtual bool CheckDynamicObjectIndex(int inSlot)
	{
		return inSlot >= 0 && inSlot < this.m_iDynamicCap;
	}
	public virtual int GetDynamicListSize()
	{
		return this.m_iDynamicCap;
	}
	/// <summary>
	/// This instantiates only when the slot has no base object, so calling it again on a filled
	/// slot skips loading. A repeat call only adds any missing components and updates the label
	/// visibility. On first load it caches the root's Collider and every child Renderer, and it
	/// moves each renderer's GameObject to inDefaultLayer.
	/// </summary>
	public virtual bool LoadDynamicObject(int inSlot, string inResName, int inDefaultLayer)
	{
		int result;
		if (!this.CheckDynamicObjectIndex(inSlot))
		{
			result = 0;
		}
		else
		{
			if (null == this.m_ppDynamicList[inSlot].Geo.pBase)
			{
				GameObject gameObject = Resources.Load(inResName, typeof(GameObject)) as GameObject;
				if (null == gameObject)
				{
					return false;
				}
				this.m_ppDynamicList[inSlot].Geo.pBase = (GameObject)UnityEngine.Object.Instantiate(gameObject);
				Collider collider = (Collider)this.m_ppDynamicList[inSlot].Geo.pBase.GetComponent(typeof(Collider));
				this.m_ppDynamicList[inSlot].Geo.pBShape0 = collider;
				this.m_ppDynamicList[inSlot].Geo.ppSubMesh = this.m_ppDynamicList[inSlot].Geo.pBase.GetComponentsInChildren(typeof(Renderer));
				// This counts the root's direct children rather than its renderers, so it can
				// differ from ppSubMesh.Length.
				this.m_ppDynamicList[inSlot].Geo.iSubMeshCount = this.m_ppDynamicList[inSlot].Geo.pBase.transform.childCount;
				int index = 0;
				Component[] ppSubMesh = this.m_ppDynamicList[inSlot].Geo.ppSubMesh;
				int count = ppSubMesh.Length;
				while (index < count)
				{
					ppSubMesh[index].gameObject.layer = inDefaultLayer;
					index++;
				}
			}
			// Two separate cGGPanel components go on the same root, one for the level label and
			// one for the icon. The null checks stop a reload from stacking extra panels.
			if (null == this.m_ppDynamicList[inSlot].LevelPanel)
			{
				this.m_ppDynamicList[inSlot].LevelPanel = (cGGPanel)this.m_ppDynamicList[inSlot].Geo.pBase.AddComponent(typeof(cGGPanel));
			}
			if (null == this.m_ppDynamicList[inSlot].IconPanel)
			{
				this.m_ppDynamicList[inSlot].IconPanel = (cGGPanel)this.m_ppDynamicList[inSlot].Geo.pBase.AddComponent(typeof(cGGPanel));
			}
			if (null == this.m_ppDynamicList[inSlot].HighLight)
			{
				this.m_ppDynamicList[inSlot].HighLight = (HighlightableObject)this.m_ppDynamicList[inSlot].Geo.pBase.GetComponentInChildren(typeof(HighlightableObject));
			}
			// Label visibility follows the player's bBuildingLabel setting as it stands when the
			// object loads.
			if (main.g_PlayerProp.bBuildingLabel)
			{
				this.m_ppDynamicList[inSlot].LevelPanel.Show();
			}
			else
			{
				this.m_ppDynamicList[inSlot].LevelPanel.Hide();
			}
			result = 1;
		}
		return result != 0;
	}
	/// <summary>
	/// This destroys only the label panels; the icon panels and base objects stay. The next
	/// LoadDynamicObject on a slot adds a fresh label panel.
	/// </summary>
	public virtual void ClearAllDynamicObjectLabel()
	{
		for (int i = 0; i < this.m_iDynamicCap; i++)
		{
			UnityEngine.Object.Destroy(this.m_ppDynamicList[i].LevelPanel);
			this.m_ppDynamicList[i].LevelPanel = null;
		}
	}
	/// <summary>
	/// Each caption is built from the panel's m_Value data. With name "Farm" and level 3, both
	/// flags give "Farm 3", only inB gives "Lv3" and only inN gives "Farm". An empty result hides
	/// the panel. Slots without a label panel are skipped.
	/// </summary>
	public virtual void SetAllDynamicObjectLabel(bool inN, bool inB)
	{
		for (int i = 0; i < this.m_iDynamicCap; i++)
		{
			if (null != this.m_ppDynamicList[i].LevelPanel)
			{
				cCityObjSet cCityObjSet = this.m_ppDynamicList[i];
				cCityObjData cCityObjData = cCityObjSet.LevelPanel.m_Value as cCityObjData;
				string text = string.Empty;
				if (inN)
				{
					text = cCityObjData.Name;
				}
				if (inB)
				{
					if (inN)
					{
						text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(" ", cCityObjData.iLevel));
					}
					else
					{
						text = RuntimeServices.op_Addition("Lv", cCityObjData.iLevel);
					}
				}
				if (text != string.Empty)
				{
					cCityObjSet.LevelPanel.SetCaption(text);
					cCityObjSet.LevelPanel.Show();
				}
				else
				{
					cCityObjSet.LevelPanel.Hide();
				}
			}
		}
	}
	/// <summary>
	/// Only false has an effect, and it hides every icon panel. True leaves each panel as it is,
	/// and ShowDoIcon shows icons one slot at a time.
	/// </summary>
	public virtual void SetAllDynamicObjectIcon(bool inB)
	{
		for (int i = 0; i < this.m_iDynamicCap; i++)
		{
			if (null != this.m_ppDynamicList[i].IconPanel)
			{
				if (inB)
				{
					continue;
				}
				this.m_ppDynamicList[i].IconPanel.Hide();
			}
		}
	}
	public virtual cCityObjSet GetDynamicObjectSet(int inSlot)
	{
		return (!this.CheckDynamicObjectIndex(inSlot)) ? null : this.m_ppDynamicList[inSlot];
	}
	public virtual cCityObjData GetDynamicObjectData(int inSlot)
	{
		return (!this.CheckDynamicObjectIndex(inSlot)) ? null : this.m_ppDynamicList[inSlot].Data;
	}
	public virtual GameObject GetDynamicObjectGeoBase(int inSlot)
	{
		return (!this.CheckDynamicObjectIndex(inSlot)) ? null : this.m_ppDynamicList[inSlot].Geo.pBase;
	}
	public virtual Collider GetDynamicObjectCollider(int inSlot)
	{
		return (!this.CheckDynamicObjectIndex(inSlot)) ? null : this.m_ppDynamicList[inSlot].Geo.pBShape0;
	}
	/// <summary>
	/// The return value is null on every path.
	/// </summary>
	public virtual object ShowDoIcon(int inSlot)
	{
		object result;
		if (!this.CheckDynamicObjectIndex(inSlot))
		{
			result = null;
		}
		else
		{
			if (this.m_ppDynamicList[inSlot].IconPanel)
			{
				this.m_ppDynamicList[inSlot].IconPanel.Show();
			}
			result = null;
		}
		return result;
	}
	public virtual object HideDoIcon(int inSlot)
	{
		object result;
		if (!this.CheckDynamicObjectIndex(inSlot))
		{
			result = null;
		}
		else
		{
			if (this.m_ppDynamicList[inSlot].IconPanel)
			{
				this.m_ppDynamicList[inSlot].IconPanel.Hide();
			}
			result = null;
		}
		return result;
	}
	/// <summary>
	/// A result of -1 marks an out-of-range slot; otherwise the method returns the stored
	/// IconLevel.
	/// </summary>
	public virtual int GetIconLevel(int inSlot)
	{
		return (!this.CheckDynamicObjectIndex(inSlot)) ? -1 : ((this.m_ppDynamicList[inSlot].IconLevel == 0) ? 0 : this.m_ppDynamicList[inSlot].IconLevel);
	}
	/// <summary>
	/// This walks the renderers cached at load and does nothing for an empty slot. Renderers on
	/// GameObjects tagged "Player" are enabled only when inLayer is 0. Every non-null entry's
	/// GameObject is moved to inLayer.
	/// </summary>
	public virtual void SetDynamicObjectLayer(int inSlot, int inLayer)
	{
		if (!this.CheckDynamicObjectIndex(inSlot))
		{
			return;
		}
		if (null == this.m_ppDynamicList[inSlot].Geo.ppSubMesh)
		{
			return;
		}
		Component[] subMeshes = this.m_ppDynamicList[inSlot].Geo.ppSubMesh;
		int index = 0;
		int count = subMeshes.Length;
		while (index < count)
		{
			Component component = subMeshes[index];
			if (null != component)
			{
				if (component.gameObject.CompareTag("Player"))
				{
					if (inLayer == 0)
					{
						component.renderer.enabled = true;
					}
					else
					{
						component.renderer.enabled = false;
					}
				}
				component.gameObject.layer = inLayer;
			}
			index++;
		}
	}
	/// <summary>
	/// This uses the same walk as SetDynamicObjectLayer, and "Player"-tagged renderers are hidden
	/// exactly when inColor is black. Reading renderer.material gives each renderer its own
	/// material instance, so the color does not reach other objects that share the asset.
	/// </summary>
	public virtual void SetDynamicObjectMaterialColor(int inSlot, Color inColor)
	{
		if (!this.CheckDynamicObjectIndex(inSlot))
		{
			return;
		}
		if (null == this.m_ppDynamicList[inSlot].Geo.ppSubMesh)
		{
			return;
		}
		Component[] subMeshes = this.m_ppDynamicList[inSlot].Geo.ppSubMesh;
		int index = 0;
		int count = subMeshes.Length;
		while (index < count)
		{
			Component component = subMeshes[index];
			if (null != component)
			{
				if (component.gameObject.CompareTag("Player"))
				{
					if (inColor != Color.black)
					{
						component.renderer.enabled = true;
					}
					else
					{
						component.renderer.enabled = false;
					}
				}
				component.renderer.material.SetColor("_Color", inColor);
			}
			index++;
		}
	}
	/// <summary>
	/// The base object and its three components are destroyed only when a base exists. All Geo and
	/// component references are then reset, so LoadDynamicObject treats the slot as empty.
	/// </summary>
	public virtual void ClearDynamicObject(int inSlot)
	{
		if (!this.CheckDynamicObjectIndex(inSlot))
		{
			return;
		}
		if (null != this.m_ppDynamicList[inSlot].Geo.pBase)
		{
			UnityEngine.Object.Destroy(this.m_ppDynamicList[inSlot].Geo.pBase);
			UnityEngine.Object.Destroy(this.m_ppDynamicList[inSlot].LevelPanel);
			UnityEngine.Object.Destroy(this.m_ppDynamicList[inSlot].IconPanel);
			UnityEngine.Object.Destroy(this.m_ppDynamicList[inSlot].HighLight);
		}
		this.m_ppDynamicList[inSlot].Geo.pBase = null;
		this.m_ppDynamicList[inSlot].Geo.pBShape0 = null;
		this.m_ppDynamicList[inSlot].Geo.ppSubMesh = null;
		this.m_ppDynamicList[inSlot].Geo.iSubMeshCount = 0;
		this.m_ppDynamicList[inSlot].LevelPanel = null;
		this.m_ppDynamicList[inSlot].IconPanel = null;
		this.m_ppDynamicList[inSlot].HighLight = null;
	}
	/// <summary>
	/// With a value of 1 the base objects are not destroyed. In both cases only pBase and pBShape0
	/// are cleared, and UnloadUnusedAssets then releases assets that nothing references.
	/// </summary>
	public virtual void ClearAllDynamicObject(int inQuickClear)
	{
		int index;
		if (1 != inQuickClear)
		{
			index = 0;
			while (index < this.m_iDynamicCap)
			{
				if (null != this.m_ppDynamicList[index].Geo.pBase)
				{
					UnityEngine.Object.Destroy(this.m_ppDynamicList[index].Geo.pBase);
				}
				index++;
			}
		}
		index = 0;
		while (index < this.m_iDynamicCap)
		{
			this.m_ppDynamicList[index].Geo.pBase = null;
			this.m_ppDynamicList[index].Geo.pBShape0 = null;
			index++;
		}
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// The index is checked against the lightmap manager rather than the land list. The path is
	/// built as inPath followed by inFile, as in LoadLand.
	/// </summary>
	public virtual bool LoadLightmap(int inIndex, string inFile, string inPath)
	{
		int result;
		if (!this.m_LgtmapManager.CheckIndex(inIndex))
		{
			result = 0;
		}
		else
		{
			Texture2D texture2D = Resources.Load(RuntimeServices.op_Addition(inPath, inFile), typeof(Texture2D)) as Texture2D;
			if (null == texture2D)
			{
				result = 0;
			}
			else
			{
				this.m_LgtmapManager.SetLightmap(inIndex, texture2D);
				result = 1;
			}
		}
		return result != 0;
	}
	public virtual void ApplyTerrainLightmap()
	{
		this.m_LgtmapManager.ApplyToScene();
	}
	public virtual void ResetLightmap()
	{
		this.m_LgtmapManager.ClearLightmap();
	}
	/// <summary>
	/// Unlike LoadLightmap, this passes the index straight to the manager without a CheckIndex
	/// call.
	/// </summary>
	public virtual bool RefreshPreloadedLightmap(int inIndex, object inNewTex)
	{
		int result;
		if (null == inNewTex)
		{
			result = 0;
		}
		else
		{
			this.m_LgtmapManager.SetLightmap(inIndex, inNewTex as Texture2D);
			result = 1;
		}
		return result != 0;
	}
	/// <summary>
	/// This switches the whole GameObjects that hold the cached lights, not just their Light
	/// components. It returns quietly when no list was cached.
	/// </summary>
	public virtual void TurnLandLight(int inIndex, bool inEnabled)
	{
		if (!this.CheckLandIndex(inIndex))
		{
			return;
		}
		cCityLandSet cCityLandSet = this.m_ppLandList[inIndex];
		if (null == cCityLandSet.ppLgtList)
		{
			return;
		}
		Component[] lights = cCityLandSet.ppLgtList;
		int index = 0;
		int count = lights.Length;
		while (index < count)
		{
			Component component = lights[index];
			component.gameObject.SetActive(inEnabled);
			index++;
		}
	}
	public virtual void TurnAllLandLight(bool inEnabled)
	{
		int index = 0;
		while (index < this.m_iLandCap)
		{
			this.TurnLandLight(index, inEnabled);
			index++;
		}
	}
	/// <summary>
	/// Types 1, 2 and 3 select the land, dynamic-object and lightmap managers, and one task runs on
	/// the chosen manager; any other value returns false. Because the managers are static, a call
	/// through any instance advances the shared manager.
	/// </summary>
	public virtual bool PreloadRefreshStart(int inType)
	{
		cMapResManagerBase resMgr = null;
		switch (inType)
		{
		case (int)cCityTerrainSet.e.PRELOAD_REFRESH_LAND:
			resMgr = cCityTerrainSet.ms_pResMgrLand;
			break;
		case (int)cCityTerrainSet.e.PRELOAD_REFRESH_DOBJ:
			resMgr = cCityTerrainSet.ms_pResMgrDObj;
			break;
		case (int)cCityTerrainSet.e.PRELOAD_REFRESH_LIGHTMAP:
			resMgr = cCityTerrainSet.ms_pResMgrLgtmap;
			break;
		}
		return (null != resMgr) ? resMgr.DoTaskOne() : false;
	}
	/// <summary>
	/// This sets the city manager's highlight flag if a manager exists, then starts the slot's
	/// highlight flashing between two colors with a timing argument of 2f. It returns null.
	/// </summary>
	public virtual object ShowHighLight(int inSlot)
	{
		object result;
		if (!this.CheckDynamicObjectIndex(inSlot))
		{
			result = null;
		}
		else
		{
			if (main.g_CityManager != null)
			{
				main.g_CityManager.SetHightLight(true);
			}
			if (this.m_ppDynamicList[inSlot].HighLight)
			{
				this.m_ppDynamicList[inSlot].HighLight.FlashingOn(new Color32(255, 242, 58, 255), new Color32(255, 90, 0, 255), 2f);
			}
			result = null;
		}
		return result;
	}
	/// <summary>
	/// This clears the city manager's highlight flag and switches off the slot's flashing; it
	/// returns null.
	/// </summary>
	public virtual object HideHighLight(int inSlot)
	{
		object result;
		if (!this.CheckDynamicObjectIndex(inSlot))
		{
			result = null;
		}
		else
		{
			if (main.g_CityManager != null)
			{
				main.g_CityManager.SetHightLight(false);
			}
			if (this.m_ppDynamicList[inSlot].HighLight)
			{
				this.m_ppDynamicList[inSlot].HighLight.Off();
			}
			result = null;
		}
		return result;
	}
	/// <summary>
	/// This load callback remembers a land slot and its owner, and hands the loaded object to
	/// RefreshPreloadedLand. With a null owner the result is ignored.
	/// </summary>
	[Serializable]
	private class cRefreshLand : cMapResCallbackBase
	{
		private cCityTerrainSet m_pManager;
		private int m_iLandIndex;
		public cRefreshLand(int inLandIndex, cCityTerrainSet inManager)
		{
			this.m_iLandIndex = inLandIndex;
			this.m_pManager = inManager;
		}
		public override void OnLoaded(Type inType, object inObj)
		{
			if (null != this.m_pManager)
			{
				this.m_pManager.RefreshPreloadedLand(this.m_iLandIndex, inObj);
			}
		}
	}
	/// <summary>
	/// This callback works the same way for lightmaps, handing the loaded texture to
	/// RefreshPreloadedLightmap for its stored index.
	/// </summary>
	[Serializable]
	private class cRefreshLgtMap : cMapResCallbackBase
	{
		private cCityTerrainSet m_pManager;
		private int m_iMapIndex;
		public cRefreshLgtMap(int inMapIndex, cCityTerrainSet inManager)
		{
			this.m_iMapIndex = inMapIndex;
			this.m_pManager = inManager;
		}
		public override void OnLoaded(Type inType, object inObj)
		{
			if (null != this.m_pManager)
			{
				this.m_pManager.RefreshPreloadedLightmap(this.m_iMapIndex, inObj);
			}
		}
	}
	/// <summary>
	/// Several members share values: FAILED_AREAID, FAILED_BASEAREA, SINGLE_LIGHTMAP and
	/// CLEAR_DEFAULT are all 0, and PRELOAD_REFRESH_LAND equals CLEAR_QUICK at 1. The code compares
	/// them only as ints.
	/// </summary>
	[Serializable]
	public enum e
	{
		CLEAR_DEFAULT,
		CLEAR_QUICK,
		FAILED_AREAID = 0,
		FAILED_BASEAREA = 0,
		LGTMAP_SIZE = 32,
		SINGLE_LIGHTMAP = 0,
		PRELOAD_REFRESH_LAND = 1,
		PRELOAD_REFRESH_DOBJ,
		PRELOAD_REFRESH_LIGHTMAP
	}
}
