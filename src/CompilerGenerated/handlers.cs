using System;
using UnityEngine;

// Function types the compiled scripts name CompilerGenerated.xx. A name only ever built with
// new xx(method) is a small class that hands its method on as the one type its slot holds.
namespace CompilerGenerated {
public delegate void ac(cGUIAllianFlag arg0);
public delegate void ah(int arg0);
public delegate void aj(cGUIList arg0, int arg1);
public delegate void ak(GUIStyle arg0, GUIStyle arg1);
public delegate void al(object arg0);
public delegate void an(cHero arg0);
public delegate void ap(cGUIBase arg0, Rect arg1);
public delegate void aq();
public delegate void au(object arg0, object arg1);
public delegate void av(float arg0);

public class ad {
	private Action<cGUIBase> m_Func;
	public ad(Action<cGUIBase> func) { m_Func = func; }
	public static implicit operator Action<cGUIBase>(ad d) { return d.m_Func; }
}

public class aa {
	private cBattlePrefabLoadCallBack m_Func;
	public aa(cBattlePrefabLoadCallBack func) { m_Func = func; }
	public static implicit operator cBattlePrefabLoadCallBack(aa d) { return d.m_Func; }
}

public class bb {
	public Action<cGUIButton> m_Func;
	public bb(Action<cGUIButton> func) { m_Func = func; }
}

public static class bc {
	public static Action<cGUIBase> Adapt(bb d) { return obj => d.m_Func(obj as cGUIButton); }
}

public class bl {
	public Func<cGUIBase, int> m_Func;
	public bl(Func<cGUIBase, int> func) { m_Func = func; }
}

public static class bm {
	public static Action<cGUIBase> Adapt(bl d) { return obj => d.m_Func(obj); }
}
}
