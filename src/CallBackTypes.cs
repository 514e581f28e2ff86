using System;
using UnityEngine;

// The scripts' own function types, which their compiled form left as CompilerGenerated callables.
// ButtonCallBack and IntFuncCallBack hold a method of another shape than a click handler; their
// adapters make the click handler that calls it.
public delegate void FlagClickCallBack(cGUIAllianFlag flag);
public delegate void IntCallBack(int value);
public delegate void ItemClickCallBack(cGUIList list, int tag);
public delegate void DrawItemCallBack(GUIStyle leftStyle, GUIStyle rightStyle);
public delegate void LoadEndCallBack(object asset);
public delegate void HeroClickCallBack(cHero hero);
public delegate void DrawEventCallBack(cGUIBase sender, Rect rect);
public delegate void EndCallBack();
public delegate void LoadEndArgCallBack(object asset, object arg);
public delegate void LoadProgressCallBack(float progress);

public class ButtonCallBack {
	public Action<cGUIButton> m_Func;
	public ButtonCallBack(Action<cGUIButton> func) { m_Func = func; }
}

public static class ButtonCallBackAdapter {
	public static Action<cGUIBase> Adapt(ButtonCallBack d) { return obj => d.m_Func(obj as cGUIButton); }
}

public class IntFuncCallBack {
	public Func<cGUIBase, int> m_Func;
	public IntFuncCallBack(Func<cGUIBase, int> func) { m_Func = func; }
}

public static class IntFuncCallBackAdapter {
	public static Action<cGUIBase> Adapt(IntFuncCallBack d) { return obj => d.m_Func(obj); }
}
