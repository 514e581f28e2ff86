// Stand-in for the APK install plug-in component (LoadAPKManager): installing on a device isn't
// rebuilt, so it only logs what it was asked to open.
using UnityEngine;

public class LoadAPKManager : MonoBehaviour
{
	public void init()
	{
		Debug.Log("LoadAPKManager: init");
	}

	public void OpenAPK(string path)
	{
		Debug.Log("LoadAPKManager: install of " + path + " is not available");
	}
}
