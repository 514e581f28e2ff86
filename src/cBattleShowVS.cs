/*
 * If main.g_DesktopGame converts to true and has a battle scene form open, calls its ShowBattle,
 * then reports done in the same call.
 */
using System;

[Serializable]
public class cBattleShowVS : cBattleAnimationEvent
{
	public override bool Do(float fdeltaTime)
	{
		if ((bool)main.g_DesktopGame)
		{
			cFormBattleScene val;
			val = main.g_DesktopGame.GetForm(typeof(cFormBattleScene)) as cFormBattleScene;
			if (val != null)
			{
				val.ShowBattle();
			}
		}

		return true;
	}
}
