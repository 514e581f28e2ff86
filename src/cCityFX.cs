using UnityEngine;

// 這個是用來管理 城池的各種特效
// 主要和單位的 Unit FX 分開來～ 因為所需要的機制不一樣～ 而且也是為了不要增加 UnitFX 系統的複雜性～
// 城池 FX 會亮 視窗 圖示 等特效
// 因為 Image Effect 會吃大量效能 ~ 所以必須仔細整理該系統 >_<~~ 
[System.Serializable]
public class cCityFX {
	public GameObject		pObject;			// 綁定之 GameObject
	public float			fTime;				// 進行計時
	public float			fLife;				// 完成時間 判斷停止
	public bool				bAlive;				// 活動開關
	public cCityFX() { 
	}
}
