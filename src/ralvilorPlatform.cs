/*
 * Bridges to methods on the current Android activity for orientation, login, store, floating view
 * and friend wall calls. Each method looks up the activity through UnityPlayer again before
 * calling it. Multiple values travel as one newline-separated string, and the login result comes
 * back the same way through OnefunActivityResult.
 */
using UnityEngine;

[System.Serializable]
public class ralvilorPlatform : MonoBehaviour
{
    public AndroidJavaClass jc;
    public AndroidJavaObject jo;

    public virtual void Awake()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        Screen.orientation = ScreenOrientation.AutoRotation;
        string orientation = jo.Call<string>("ralvilor_GetOrientation");
        // The activity reports 0 to turn off autorotation entirely and 1 to allow the two
        // landscape directions only; any other answer keeps AutoRotation with the existing flags.
        if (orientation == "0")
        {
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
        }
        else if (orientation == "1")
        {
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
        }
    }

    public virtual void Login()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ralvilor_Login");
    }

    public virtual void OpenStore(string account, string creditId, string serverCode, string role, string lv)
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Values travel in parameter order: account, credit id, server code, role and level.
        string param = string.Format("{0}\n{1}\n{2}\n{3}\n{4}", account, creditId, serverCode, role, lv);
        jo.Call("ralvilor_Openstore", param);
    }

    public virtual void CreateFloatView(string account, string role, string serverCode)
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The order here is server code, role, account, which differs from the parameter order.
        string param = string.Format("{0}\n{1}\n{2}", serverCode, role, account);
        Debug.Log("ralvilor create the float view");
        jo.Call("ralvilor_CreateFloatView", param);
    }

    public virtual void OpenFBFriendWall(string account, string role, string serverCode)
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        string param = null;
        // English builds send three values; other builds also append the player's level as a
        // fourth.
        if (main.__define_eng__)
            param = string.Format("{0}\n{1}\n{2}", serverCode, role, account);
        else
            param = string.Format("{0}\n{1}\n{2}\n{3}", serverCode, role, account, main.g_PlayerProp.iLevel);
        Debug.Log("oepn FB Friend Wall");
        jo.Call("ralvilor_OpenFBFriendWall", param);
    }

    public virtual void Start()
    {
    }

    public virtual void OnefunActivityResult(string str)
    {
        // The result is expected as user id, ticket and timestamp on separate lines; fewer than
        // three parts make the indexing throw.
        string[] parts = str.Split(new char[] { '\n' });
        string userId = parts[0];
        string ticket = parts[1];
        string timestamp = parts[2];
        string tmpstr = string.Empty;
        if (main.__define_ralvilor__)
            tmpstr = string.Format("userid:{0}\ntimestamp:{1}\n", userId, timestamp);
        Debug.Log("tmpstr :" + tmpstr);
        cFormLogin loginForm = (cFormLogin)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLogin));
        if (loginForm == null) return;
        // A user id of null or a ticket of 0 counts as a failed login and logs in with empty
        // values.
        if (userId == "null" || ticket == "0")
            loginForm.DoLogin(string.Empty, string.Empty, string.Empty);
        else
            loginForm.DoLogin(userId, ticket, timestamp);
    }

    public virtual void Main()
    {
    }
}
