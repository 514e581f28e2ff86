/*
 * Calls the battle camera's CameraShock and reports done in that same call.
 */
using System;

[Serializable]
public class cBattleCameraShock : cBattleAnimationEvent
{
	public override bool Do(float fdeltaTime)
	{
		main.g_BattleSceneManager.GetCamera().CameraShock();

		return true;

	}
}
