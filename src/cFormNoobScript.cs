/*
 * Runs a scripted tutorial overlay: a table of entries loaded by LoadScriptSet picks, per trigger
 * type, the first entry whose completion bit is still clear, and Run then loads that entry's
 * command file into cmdTable and steps through it line by line. Parse dispatches each line on its
 * first word; commands that need nothing from the player call ClearStep and Next at once, while
 * waiting commands install a run_func that OnUpdate polls each frame until a touch, a click inside
 * the highlight box, a timer or a visible form lets it call Next. Completion is kept as one bit
 * per entry position, spread over the three m_iNewbieStep words of the player data and sent to the
 * server as a "newbie_teach" line. When a box or circle command is active, OnPaint dims the screen
 * only around the highlighted rectangle, and cGUIDesktop.g_NoobFocus points at that box.
 * Conditional commands stop a script by clearing showform, and Run then moves on to the next
 * entry.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class cFormNoobScript:cGUIForm
{
    /// <summary>
    /// When true, PostFlagToServer and ResetAllFlag send all three flag words; when false, only the
    /// first two.
    /// </summary>
    public bool         __define_noob_96flag__=true;

    /// <summary>
    /// Tutorial entries (cNoobScript) in file order; an entry's position in this list is also its
    /// completion-bit number for SetFlag and IsFlag.
    /// </summary>
    public UnityScript.Lang.Array m_Script = new UnityScript.Lang.Array();
    /// <summary>
    /// Position in m_Script where CheckToRun resumes its scan; while a script runs it is the entry
    /// that PostFlagToServer marks as done.
    /// </summary>
    public int  m_NowCheckPos;
    public int  m_NowScriptType;
    public int current_step;
    /// <summary>
    /// Line in cmdTable being executed; -1 means no script is running, and OnUpdate does nothing
    /// then.
    /// </summary>
    public int index = -1;
    /// <summary>
    /// Lines of the currently loaded command file, one string per line.
    /// </summary>
    public UnityScript.Lang.Array cmdTable = new UnityScript.Lang.Array();

    public delegate void Steping();
    /// <summary>
    /// Per-frame check installed by a waiting command and called from OnUpdate; ClearStep resets it
    /// to null.
    /// </summary>
    public Steping  run_func ;

    /// <summary>
    /// Absolute Time.time at which func_wait lets the script go on.
    /// </summary>
    public float time;
    /// <summary>
    /// Seconds given as the first dialog argument; above zero, the dialog stays up while the script
    /// continues.
    /// </summary>
    public float dlgdelay;
    /// <summary>
    /// Nonzero while a delayed dialog is waiting for a touch to close it; func_dlgwait tests it
    /// only against zero.
    /// </summary>
    public float dlgtime;
    public int x,y;
    
    /// <summary>
    /// Set by the click handlers, cleared by ClearStep and by commands that start a new wait.
    /// </summary>
    public bool     touch;
    public cGUIBase formobj;
    /// <summary>
    /// Four dimming rectangles above, left of, right of and below the highlight box, computed in
    /// CommonBox and drawn in OnPaint.
    /// </summary>
    public Rect[]   rcBox=new Rect[4];
    public bool     boxclick;
    public enum ebox{normal,build}
    public ebox     boxmode=ebox.normal;
    /// <summary>
    /// Building slot that a "build" command asks the player to pick; -1 once the box step is done.
    /// </summary>
    public int      boxsel=-1;

    /// <summary>
    /// Cleared by a failed condition or by Script_end; Run checks it after the first Parse to
    /// decide whether to show the form or skip to the next entry.
    /// </summary>
    public bool showform = true;
    public int ifskip;                // IfSkip Flag
    public int tmpifskip;             // Current Step IfSkip
    /// <summary>
    /// Whole text of the last "ifskip" line; on a confirmed skip its numbers are applied as flags.
    /// </summary>
    public string tmpskip_args=string.Empty;
    /// <summary>
    /// 1 after a "boxarea" command, which lets RunScript end the running script and start another.
    /// </summary>
    public int isboxarea;

    public cGUIPanel panDialog;
    public cGUIPanel panPicture;

    public cGUIPanel panPortrait;
    public cGUILayout layTalk;
    public cGUIPanel panBox;
    public cGUIPanel panArrow;
    public cGUIButton btnSkip;
    public cGUIButton btnMini;

    public cGUIPanel lbTouch;

    public cGUILabel lbHeroName;

    public cGUIPanel panTooltip;
    public cGUILayout layTooltip;

    public cGUIPanel panImage;
    public cGUIPanel panImageBox;

    /// <summary>
    /// End time of the portrait slide-in; while above zero OnUpdate moves the portrait and
    /// OnBtnNextClick ignores clicks.
    /// </summary>
    public float fPortraitTime;
    public int iPortrait_BeginX;
    public int iPortrait_EndX;
    
    /// <summary>
    /// Binds child components by their m_ID as the form is built; most panels are routed to
    /// OnBtnNextClick so a click anywhere on the dialog counts as a touch, and each of those gets
    /// m_Value 99.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj){
        string ObjectID=obj.m_ID;
        switch(ObjectID){
            case "panDialog":
                panDialog=obj as cGUIPanel;
                panDialog.m_OnMouseClick= OnBtnNextClick;
                panDialog.m_Value=99;

                break;
            case "layTalk":
                layTalk=obj as cGUILayout;
                layTalk.m_OnMouseClick= OnBtnNextClick;
                layTalk.m_Value=99;

                break;

            case "panPicture":
                panPicture=obj as cGUIPanel;                
                panPicture.m_OnMouseClick= OnBtnNextClick;
                panPicture.m_Value=99;
                break;

            case "panImage":
                panImage=obj as cGUIPanel;
                panImage.m_OnMouseClick= OnBtnNextClick;
                panImage.m_Value=99;
                break;

            case "panImageBox":
                panImageBox=obj as cGUIPanel;
                panImageBox.m_OnMouseClick= OnBtnNextClick;
                panImageBox.m_Value=99;
                break;

            case "panTalk":
                obj.m_OnMouseClick= OnBtnNextClick;
                obj.m_Value=99;
                break;
            case "btnSkip":
                btnSkip=obj as cGUIButton;
                btnSkip.SetCaption("Skip");
                btnSkip.m_OnMouseClick= OnBtnSkipClick;
                btnSkip.m_Value=99;

                break;
            case "btnMini":
                btnMini=obj as cGUIButton;
                // btnMini is wired to the skip confirmation, the same handler as btnSkip.
                btnMini.m_OnMouseClick =OnBtnSkipClick;
                btnMini.m_Value=99;
                break;
            case "panArrow":
                panArrow=obj as cGUIPanel;
                break;

            case "panBox":
                panBox=obj as cGUIPanel;                
                panBox.m_OnMouseClick= OnBoxClick;
                // Zero size keeps the box out of the way until CommonBox places it.
                panBox.m_Rect=new Rect(0,0,0,0);
                break;
            case "lbTouch":
                lbTouch=obj as cGUIPanel;
                lbTouch.m_OnMouseClick= OnBtnNextClick;
                lbTouch.m_Value=99;
                break;
            case "panTooltip":
                panTooltip=obj as cGUIPanel;
                break;
           case "layTooltip":
                layTooltip=obj as cGUILayout;
                break;
            case "lbHeroName":
                lbHeroName=obj as cGUILabel;
                break;
            case "Portrait":
                panPortrait=obj as cGUIPanel;
                panPortrait.m_OnMouseClick= OnBtnNextClick;
                panPortrait.m_Value=99;
                break;
        }
    }
    /// <summary>
    /// Keeps the form on top and makes clicks on its own background count as touches, hides every
    /// overlay piece, and loads the entry table so CheckToRun has data.
    /// </summary>
    public override void OnReady(){
        SetAlwaysTop(true);
        m_OnMouseClick = OnBtnNextClick;
        m_Value = 99;
        panImage.Hide();
        panArrow.Hide();
        panBox.Hide();
        btnMini.SetCaption(main.g_StringTable.GetMessage("noob9001"));
        if( main.__define_eng__ )
            btnMini.m_Rect.height = 70;
        lbHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
        lbHeroName.SetCaption( main.g_StringTable.GetMessage("noob", 0) );
        lbTouch.AddImage("Fx_a0001");
        lbTouch.AddImage("Fx_a0002");
        // The two "Fx_a" images animate as the touch prompt shown by dialog, imagebox and drawbox
        // steps.
        lbTouch.SetAnimate(true);        

        LoadScriptSet();
    }

    /// <summary>
    /// Without a focus target the whole screen is covered with the form style; with one, only the
    /// four rcBox strips are drawn, leaving the highlight box uncovered.
    /// </summary>
    public override void OnPaint() {
        if(!m_bVisible)
            return;
        if(cGUIDesktop.g_NoobFocus== null )
            GUI.Box(new Rect(0,0, main.g_DesktopGame.m_ScreenWidth, main.g_DesktopGame.m_ScreenHeight), "", m_GUIStyle);
        else{
            for(int i=0;i<4;i++)
                if(m_GUIStyle!=null)
                    GUI.Box(rcBox[i], "", m_GUIStyle);
        }
        // The style is cleared around base.OnPaint so the base class does not paint the background
        // a second time over the box hole, and it is restored afterwards for the next frame.
        GUIStyle gStyle=m_GUIStyle;
        m_GUIStyle=null;
        base.OnPaint();
        m_GUIStyle=gStyle;
    }

    /// <summary>
    /// Drops always-on-top so the confirmation popup can sit above this form; OnMultiUse restores
    /// it.
    /// </summary>
    public virtual void OnBtnSkipClick(cGUIBase obj) {
        cFormMultiUse formMulti = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
        if (formMulti != null) {
            SetAlwaysTop(false);
            formMulti.SetContent(main.g_StringTable.GetMessage("multiuse",2), main.g_StringTable.GetMessage("noob9000"));
            formMulti.m_OnSelected = OnMultiUse;
            formMulti.Popup();
        }
    }

    /// <summary>
    /// Button 0 confirms the skip: the saved ifskip flags are set, the running script is ended and
    /// its flag posted, the server is told which step and line were skipped, and entries of type 6
    /// are checked next.
    /// </summary>
    public virtual void OnMultiUse(int btn) {
        SetAlwaysTop(true);

        if (btn == 0) {
            string [] tmp ;
            if(tmpskip_args.Length>0){
                tmp=tmpskip_args.Split(" "[0]);
                // The first word here is "ifskip", so Parse_setflag only sets flags and does not
                // advance the script.
                Parse_setflag(tmp);
            }
            // Built before Parse_end because Clear inside it resets index to -1.
            string sendstr=string.Format("newbie_skip {0} {1}", current_step, index);
            Parse_end(null);
            
            TcpSocket.MudServerMgr.SInput.SendData(sendstr);
            main.SendUmengMessage("skipnoob");
            RunScript(6);
        } 
    }
    /// <summary>
    /// A click counts only when no portrait is sliding in, so the slide cannot be cut short by the
    /// touch that would also end the step.
    /// </summary>
    public virtual void OnBtnNextClick(cGUIBase obj){
        if (fPortraitTime == 0)
            touch = true;
    }
    /// <summary>
    /// Hiding a delayed dialog gives input back to the focus box; showing it again restarts the
    /// delay and disables the focus box until the dialog is touched away.
    /// </summary>
    public virtual void OnBtnMiniClick(cGUIBase obj) {
        if (panDialog.IsVisible()) {  
            ToggleDialog(false);
            if (dlgdelay > 0 && cGUIDesktop.g_NoobFocus != null)
                cGUIDesktop.g_NoobFocus.m_bEnabled = true;
                    
        } else {    
            ToggleDialog(true);                    
            dlgtime = 0;
            if (dlgdelay > 0) {
                touch = false;
                dlgtime = Time.time + dlgdelay;
                if (cGUIDesktop.g_NoobFocus != null)
                    cGUIDesktop.g_NoobFocus.m_bEnabled = false;   
            }   
        }
    }  

    public virtual void OnBoxClick(cGUIBase obj) {
        boxclick = true;       
    }   

    /// <summary>
    /// Scans m_Script from m_NowCheckPos for the first entry of type m_NowScriptType whose flag is
    /// not yet set and runs it; entries whose id contains "//" are passed over but keep their
    /// position and flag bit.
    /// </summary>
    public virtual void CheckToRun(){        
        cFormMainBottom formMainBottom = main.g_DesktopGame.GetForm( typeof(cFormMainBottom) ) as cFormMainBottom;
        for(;;){
            if (m_NowCheckPos >= m_Script.Count) {  
                break;
            }
            cNoobScript obj = m_Script[m_NowCheckPos] as cNoobScript;
            if(obj.id.IndexOf("//")==-1){
                bool isflag=IsFlag(m_NowCheckPos);
                // For type 6, each already finished entry that lists eight values pushes them to
                // the bottom bar, so its button state matches the finished tutorials scanned so
                // far.
                if(m_NowScriptType == 6 && formMainBottom!=null){
                    if(isflag && obj.btnlist.length ==8){
                        int[] tmp=new int[8];
                        for(int j=0;j<8;j++)
                            tmp[j]=(int)obj.btnlist[j];
                        formMainBottom.NeedUpdateBtn(tmp);
                    }
                }
                if (obj.type == m_NowScriptType && !isflag) {  
                    // All three flag words zero means no tutorial entry has been completed yet.
                    if( main.g_PlayerProp.m_iNewbieStep+main.g_PlayerProp.m_iNewbieStep2+main.g_PlayerProp.m_iNewbieStep3 == 0 )
                        main.SendEcoolMessage("SN");
                    Run(obj.run);
                    // Returns without resetting m_NowCheckPos, because PostFlagToServer and
                    // Parse_end use it as the running entry.
                    return;
                }
            }
            m_NowCheckPos++;
        }
        // Nothing left to run: the scan restarts from the top on the next trigger.
        m_NowCheckPos=0;
    }
    /// <summary>
    /// Entry point for a trigger of the given type. A visible tutorial blocks new triggers unless
    /// it is in a boxarea step, in which case it is ended first.
    /// </summary>
    public virtual void RunScript(int arg){
        if (m_bVisible) {
            if( isboxarea == 0)
                return;
            Parse_end(null);
        }

        if(m_Script.length == 0)
            LoadScriptSet();
        m_NowScriptType=arg;
        m_NowCheckPos=0;        
        CheckToRun();
    }

    /// <summary>
    /// Returns the flag of the first entry with this id, or false when no entry has it.
    /// </summary>
    public virtual bool GetIDFlag(string id){
        int i;
        for(i=0;i<m_Script.Count;i++){
            cNoobScript obj = m_Script[i] as cNoobScript;
            if(obj.id==id)
                return IsFlag(i);
        }
        return false;
    }

    /// <summary>
    /// Flag n sets bit n%32 of one word: below 32 the first word, 32 to 63 the second, 64 and up
    /// the third. For example, flag 40 gives bit 8 of m_iNewbieStep2.
    /// </summary>
    public virtual void SetFlag(int flag){        
        int bit=flag%32;
        int off=1;
        for(int i=0;i<bit;i++)
            off<<=1;
        if(flag>=64)
            main.g_PlayerProp.m_iNewbieStep3|=off;
        else if(flag>=32)
            main.g_PlayerProp.m_iNewbieStep2|=off;
        else
            main.g_PlayerProp.m_iNewbieStep|=off;
    }
    /// <summary>
    /// Reads the same bit that SetFlag sets, so flag 40 tests bit 8 (value 256) of m_iNewbieStep2.
    /// </summary>
    public virtual bool IsFlag(int flag){               
        int bit=flag%32;
        int off=1;
        for(int i=0;i<bit;i++)
            off<<=1;
        return flag<64?flag<32?((main.g_PlayerProp.m_iNewbieStep&off)!=0):((main.g_PlayerProp.m_iNewbieStep2&off)!=0):((main.g_PlayerProp.m_iNewbieStep3&off)!=0);
    }

    /// <summary>
    /// Resets only the waiting state of the current command, leaving the highlight box and dialog
    /// as they are.
    /// </summary>
    public virtual void ClearStep(){
        time = 0;
        touch = false;
        boxclick = false;
        run_func = null;
        panTooltip.Hide();
    }
    /// <summary>
    /// Resets everything a running script owns, including the focus target and the -1 index that
    /// stops OnUpdate.
    /// </summary>
    public virtual void Clear(){
        ClearStep();
        cGUIDesktop.g_NoobFocus = null;
        index = -1;
        ifskip=0;
        tmpifskip=0;
        tmpskip_args=string.Empty;
        isboxarea = 0;
        boxmode=ebox.normal;
        panImage.Hide();
        panArrow.Hide();
        panBox.Hide();
        lbTouch.Hide();
        ToggleDialog(false);
    }

    /// <summary>
    /// Advances one line and executes it; calls chain, so a run of instant commands completes
    /// inside one call.
    /// </summary>
    public virtual void Next() {
        index++;       
        Parse();
    }
    /// <summary>
    /// Loads the entry table, first from the downloaded kogdasset bundle and then from Resources.
    /// Each line without "#" is split on tabs into id, type, command file number and an optional
    /// comma list of button values; a non-numeric type or number makes int.Parse throw. Returns
    /// false whether or not it loaded.
    /// </summary>
    public virtual bool LoadScriptSet(){
        TextReader reader = null;
        string script_path = "KOGD/noob/noobscript";
        TextAsset asset;

        if (reader == null && main.kogdasset != null) {
            asset = main.kogdasset.Load(script_path) as TextAsset;
            if (asset != null)
                reader = new StringReader (asset.text);
            else
                Debug.Log (script_path+" not  downloadable");
        }
        if(reader==null){
            asset = Resources.Load (script_path, typeof(TextAsset)) as TextAsset;
            if (null != asset)
                reader = new StringReader (asset.text);
        }

        if (reader == null) {
            Debug.Log (script_path + " not found or not readable");
            return false;
        }

        // The table is cleared only after a reader is found, so a failed load keeps the previous
        // entries.
        m_Script.Clear ();

        for (string text = reader.ReadLine(); text != null; text = reader.ReadLine()) {
            if (text.IndexOf ("#") == -1) {
                string[] sListInfo = text.Split ("\t" [0]);
                cNoobScript obj = new cNoobScript ();
                obj.id = sListInfo [0];
                obj.type = int.Parse (sListInfo [1]);
                obj.run = int.Parse (sListInfo [2]);
                if (sListInfo.Length >= 4) {
                    string[] tmp = sListInfo [3].Split ("," [0]);
                    for (int i = 0; i < tmp.Length; i++)
                        obj.btnlist.Add (int.Parse (tmp [i]));
                }
                m_Script.Add (obj);
            }
        }
        reader.Close ();
        
        return false;
    }

    public virtual void Run(int step) {
        TextReader reader = null;
        string script_path = "KOGD/noob/" + step;
        TextAsset asset;

        if (reader == null && main.kogdasset != null) {
            asset = main.kogdasset.Load (script_path) as TextAsset;
            if (asset != null)
                reader = new StringReader (asset.text);
        }
        if (reader == null) {
            asset = Resources.Load (script_path, typeof(TextAsset)) as TextAsset;
            if (null != asset)
                reader = new StringReader (asset.text);
        }
        if (reader == null) {
            Debug.Log (script_path + "not found or not readable");
            return;
        }


        cmdTable.Clear ();
        for (string text = reader.ReadLine(); text != null; text = reader.ReadLine())
            cmdTable.Add (text);
        reader.Close ();
        // Clear sets index to -1, so it must run before index is set back to 0 below.
        Clear ();

        BackupCamera(); 

        current_step=step;
        showform=true;
        // showform is always true here; Parse may clear it through a failed condition, which the
        // check below handles.
        if (showform) {
            index = 0;
            Parse ();
        }

        if (showform) {
            cGUIForm tf = main.g_DesktopGame.GetForm(typeof(cFormMainBottom) );
            // The common form stays open for script types 7 and 8 only.
            if (m_NowScriptType != 7 && m_NowScriptType!=8) {
                tf = main.g_DesktopGame.GetForm( typeof(cFormCommon) );
                if(tf!=null && tf.IsVisible())
                    tf.Hide();
            }

            tf=main.g_DesktopGame.GetForm( typeof(cFormCityUpgrade) );
            if (tf!=null && tf.IsVisible())
                tf.Hide();

            tf = main.g_DesktopGame.GetForm( typeof(cFormDoList) );
            if( tf != null && tf.IsVisible() ) 
                tf.Hide();

            tf = main.g_DesktopGame.GetForm( typeof(cFormDrawCard) );
            if( tf != null && tf.IsVisible() ) 
                tf.Hide();

            tf = main.g_DesktopGame.GetForm ( typeof(cFormSysVIM) );
            if (tf != null)
                tf.m_bAlwaysTop = false;        
            cGUIScrollView.ScrollShow = false;

            ShowToFront();

        } else {
            RestoreCamera();
            
            m_NowCheckPos++;
            CheckToRun();        
        }
    }

    /// <summary>
    /// Runs the delayed-dialog check, the current step's poll, and the portrait slide.
    /// </summary>
    public override void OnUpdate(){
        base.OnUpdate();

        if( !IsVisible())
            return;

        if( index == -1)
            return;

        func_dlgwait();

        
        if (run_func != null)
            run_func();

        if (fPortraitTime > 0) {
            // diffTimer runs from -0.5 to 0.5 over the one second after fPortraitTime is set. For
            // type 1, with BeginX -331, x moves from about -672 through -331 to about 10, then
            // snaps to iPortrait_EndX.
            float diffTimer = 0.5f - (fPortraitTime - Time.time);
            if (diffTimer >= 0.5f) {
                fPortraitTime = 0;
                panPortrait.m_Rect.x = iPortrait_EndX;
            } else if (iPortrait_BeginX < iPortrait_EndX) {
                panPortrait.m_Rect.x = iPortrait_BeginX + (diffTimer * 2 * 512 * (2f/3f));
            } else {
                panPortrait.m_Rect.x = iPortrait_BeginX - (diffTimer * 2 * 512 * (2f/3f));
            }
        }
    }
    /// <summary>
    /// Moves index past every line containing "//" anywhere in it; false means the file has ended,
    /// and Parse then does nothing.
    /// </summary>
    public virtual bool SkipWord() {
        while(true){
            if (index >= cmdTable.length)
                return false;
            string text = cmdTable[index] as string;
            if (text.IndexOf("//") == -1)
                break;

            index++;    
        }
            
        return true;
    }

    /// <summary>
    /// Splits the current line on single spaces and calls the handler named by the first word;
    /// unknown words do nothing.
    /// </summary>
    public virtual void Parse() {
        if (!SkipWord())
            return;
        string txt = cmdTable[index] as string;
        string[] cmd = txt.Split(" "[0]);
        if (cmd[0] == "end")
            Parse_end(cmd);
        else if (cmd [0] == "dialog")
            Parse_dialog(cmd);
        else if (cmd [0] == "wait")
            Parse_wait(cmd);
        else if (cmd [0] == "box")
            Parse_box(cmd);
        else if (cmd [0] == "boxdown")
            Parse_boxdown(cmd);
        else if (cmd [0] == "boxleft")
            Parse_boxleft(cmd);
        else if (cmd [0] == "boxright")
            Parse_boxright(cmd);
        else if (cmd [0] == "boxno")
            Parse_boxno(cmd);
        else if (cmd [0] == "boxbuild")
            Parse_boxbuild(cmd);
        else if (cmd [0] == "drawbox")
            Parse_drawbox(cmd);
        else if (cmd [0] == "boxworld")
            Parse_boxworld(cmd);
        else if (cmd [0] == "circle")
            Parse_circle(cmd);
        else if (cmd [0] == "circle2")
            Parse_circle2(cmd);
        else if (cmd [0] == "touch")
            Parse_touch(cmd);
        else if (cmd [0] == "camera")
            Parse_camera(cmd);
        else if (cmd [0] == "showui")
            Parse_showui(cmd);
        else if (cmd [0] == "hideui")
            Parse_hideui(cmd);
        else if (cmd [0] == "checkui")
            Parse_checkui(cmd);
        else if (cmd [0] == "build")
            Parse_build(cmd);
        else if (cmd [0] == "level")
            Parse_level(cmd);
        else if (cmd [0] == "levelbig")
            Parse_levelbig(cmd);
        else if (cmd [0] == "goto")
            Parse_goto(cmd);
        else if (cmd [0] == "ifskip")
            Parse_ifskip(txt);
        else if (cmd [0] == "invite")
            Parse_invite(cmd);
        else if (cmd [0] == "buildup")
            Parse_buildup(cmd);
        else if (cmd [0] == "battlewin")
            Parse_battlewin(cmd);
        else if (cmd [0] == "battlelose")
            Parse_battlelose(cmd);
        else if (cmd [0] == "isflag")
            Parse_isflag(cmd);
        else if (cmd [0] == "kindom")
            Parse_kindom(cmd);
        else if (cmd [0] == "button")
            Parse_button(cmd);
        else if (cmd [0] == "subbutton")
            Parse_subbutton(cmd);
        else if (cmd [0] == "sinput")
            Parse_sinput(cmd);
        else if (cmd [0] == "setflag")
            Parse_setflag(cmd);
        else if (cmd [0] == "btnmini")
            Parse_btnmini(cmd);
        else if (cmd [0] == "imagebox")
            Parse_imagebox(cmd);
        else if (cmd [0] == "formhero")
            Parse_formhero(cmd);
        else if (cmd [0] == "medal")
            Parse_medalequip(cmd);
        else if (cmd [0] == "boxarea")
            Parse_boxarea(cmd);
        else if (cmd [0] == "movecity")
            Parse_movecity(cmd);
        else if (cmd [0] == "umeng")
            Parse_umeng(cmd);

        // Any command whose name contains "box" or "circle" that follows another such line
        // re-enables the focus target, which a delayed dialog may have disabled.
        if(cmd[0].IndexOf("box")>=0 || cmd[0].IndexOf("circle")>=0){
            string lasttxt=string.Empty;
            if(index-1 >=0)
                lasttxt=cmdTable[index-1] as string;
            if(lasttxt.IndexOf("box")>=0 || lasttxt.IndexOf("circle")>=0){
                if(cGUIDesktop.g_NoobFocus!=null)
                    cGUIDesktop.g_NoobFocus.m_bEnabled=true;
            }
        }

    }
    public virtual void Parse_umeng(string[] args){
        main.SendUmengMessage(args[1]);
        ClearStep();
        Next();
    }
    /// <summary>
    /// Continues only when the first newbie int from player data equals the argument; otherwise the
    /// script stops here.
    /// </summary>
    public virtual void Parse_movecity(string[] args){
        int newbiestep=main.g_PlayerProp.GetNewbieInt(0);
        int newbieindex=main.g_PlayerProp.GetNewbieInt(1);
        if(newbiestep!=int.Parse(args[1])){
            showform=false;
            return;
        }
        ClearStep();
        Next();
    }
    public virtual void Parse_medalequip(string[] args){
        ClearStep();
        Next();
    }
    /// <summary>
    /// With an argument, continues only when the second newbie int equals it.
    /// </summary>
    public virtual void Parse_formhero(string[] args){
        if(args.Length>1){
            int newbieindex=main.g_PlayerProp.GetNewbieInt(1);
            if(newbieindex!=int.Parse(args[1])){
                showform=false;
                return;
            }
        }
        ClearStep();
        Next();
    }
    /// <summary>
    /// Shows a full image from "Interface/Texture/" and waits for a touch; func_touch hides it
    /// again.
    /// </summary>
    public virtual void Parse_imagebox(string[] args){
        string tfn="Interface/Texture/"+args[1];
        panImageBox.SetNormalImage(tfn);
        panImage.Show();
        Parse_touch(args);
    }
    public virtual void Parse_btnmini(string[] args){
        // Arguments are in unscaled layout units and are multiplied by the desktop scale rate.
        btnMini.m_Rect.x=int.Parse(args[1])*main.g_DesktopGame.GetScaleRate();
        btnMini.m_Rect.y=int.Parse(args[2])*main.g_DesktopGame.GetScaleRate();
        ClearStep();
        Next();
    }
    /// <summary>
    /// Continues only when the entry named by the argument is already finished.
    /// </summary>
    public virtual void Parse_isflag(string[] args){
        if(!GetIDFlag(args[1])){
            showform=false;
            return;
        }
        ClearStep();
        Next();
    }
    
    /// <summary>
    /// Marks the running entry done and sends all flag words; nothing is sent while all words are
    /// zero.
    /// </summary>
    public virtual void PostFlagToServer(){
        SetFlag(m_NowCheckPos);
        if(TcpSocket.MudServerMgr != null){
            if( main.g_PlayerProp.m_iNewbieStep+main.g_PlayerProp.m_iNewbieStep2+main.g_PlayerProp.m_iNewbieStep3 == 0 )
                return;
            string message = null;
            if(__define_noob_96flag__)
                message=string.Format("newbie_teach {0} {1} {2}", main.g_PlayerProp.m_iNewbieStep, main.g_PlayerProp.m_iNewbieStep2, main.g_PlayerProp.m_iNewbieStep3);
            else
                message=string.Format("newbie_teach {0} {1}", main.g_PlayerProp.m_iNewbieStep, main.g_PlayerProp.m_iNewbieStep2);
            TcpSocket.MudServerMgr.SInput.SendData(message);
        }
    }
    /// <summary>
    /// Sets each numeric argument as a flag plus the running entry's flag; it advances only when
    /// run as a "setflag" line, so a skip can reuse it without stepping the script.
    /// </summary>
    public virtual void Parse_setflag(string[] args){
        if(args.Length>1){
            for(int i=1;i<args.Length;i++)
                SetFlag(int.Parse(args[i]));
        }
        PostFlagToServer();
        if(args[0]=="setflag"){
            ClearStep();
            Next();
        }
    }
    public virtual void Parse_sinput(string[] args){
        // Sends the second and third words to the server as one "a b" line; more words are
        // dropped.
        string message = string.Format("{0} {1}", args[1], args[2]);
        if(TcpSocket.MudServerMgr != null)
            TcpSocket.MudServerMgr.SInput.SendData(message);
        
        ClearStep();
        Next();
    }    
    /// <summary>
    /// Up to eight button values go to the bottom bar; missing values stay 0. The bottom bar form
    /// is used without a null check.
    /// </summary>
    public virtual void Parse_button(string[] args){
        cFormMainBottom tf = main.g_DesktopGame.GetForm(typeof( cFormMainBottom )) as cFormMainBottom;     
            int[] tmp=new int[8];
            for(int i = 0; i < 8; i++) {
                if (i >= args.Length - 1) {
                    break;
                }
                tmp [i] = int.Parse (args[i + 1]);
            }
            tf.NeedUpdateBtn(tmp);

        ClearStep();
        Next();

    }
    public virtual void Parse_subbutton(string[] args){
        cFormMainBottom tf = main.g_DesktopGame.GetForm(typeof( cFormMainBottom )) as cFormMainBottom;
        // Fills all eight m_iNoobArgs slots, with 0 where no argument is given.
        for(int i=0;i<8;i++){
            if(i<args.Length-1)
                tf.m_iNoobArgs[i]=int.Parse(args[i+1]);
            else
                tf.m_iNoobArgs[i]=0;
        }
        ClearStep();
        Next();
    }
    /// <summary>
    /// Continues only when the first newbie int equals the argument.
    /// </summary>
    public virtual void Parse_kindom(string[] args){
        int kindom=main.g_PlayerProp.GetNewbieInt(0);
        if(kindom!=int.Parse(args[1])){
            showform=false;
            return;
        }
        ClearStep();
        Next();
    }
    public virtual void Parse_battlewin(string[] args){
        // The player-data name, with "<" and ">" removed, must equal the argument.
        string kingname=main.g_PlayerProp.GetNewbieString(0);
        string tmp=kingname.Replace("<", string.Empty);
        tmp=tmp.Replace(">", string.Empty);
        if(tmp!=args[1]){
            showform=false;
            return;
        }

        int lastrank=main.g_PlayerProp.GetNewbieInt(1);
        // The win branch continues only when the second newbie int is above 2.
        if(lastrank<=2){
            showform=false;
            return;
        }

        ClearStep();
        Next();
    }
    public virtual void Parse_battlelose(string[] args){
        string kingname=main.g_PlayerProp.GetNewbieString(0);
        string tmp=kingname.Replace("<", string.Empty);
        tmp=tmp.Replace(">", string.Empty);
        if(tmp!=args[1]){
            showform=false;
            return;
        }

        int lastrank=main.g_PlayerProp.GetNewbieInt(1);
        // The lose branch continues only when the second newbie int is 2 or less, the opposite of
        // Parse_battlewin.
        if(lastrank>2){
            showform=false;
            return;
        }

        ClearStep();
        Next();
    }
    public virtual void Parse_buildup(string[] args){
        int newbiestep=main.g_PlayerProp.GetNewbieInt(0);
        int newbieindex=main.g_PlayerProp.GetNewbieInt(1);
        // Both newbie ints must equal the two arguments.
        if(newbiestep!=int.Parse(args[1])){
            showform=false;
            return;
        }
        if(newbieindex!=int.Parse(args[2])){
            showform=false;
            return;
        }
        ClearStep();
        Next();
    }
    public virtual void Parse_invite(string[] args){
        cGUIForm tfInvite=main.g_DesktopGame.GetForm( typeof(cFormInviteInput) );
        if( tfInvite != null )
            tfInvite.Show();
        ClearStep();
        Next();
    }
    /// <summary>
    /// Arguments are delay or "off", a message number in the "noob" string table, and an optional
    /// portrait type. Types 1 and 2 slide the portrait in from the left or right over one second;
    /// 11 and 12 place it at once; 0 or other values leave it hidden.
    /// </summary>
    public virtual void Parse_dialog(string[] args){                
        if(args [1].IndexOf("off")!=-1){            
            lbTouch.Hide();            
            ToggleDialog(false);
            return;
        }
        layTalk.ClearAll();
        layTalk.ParseMsg(main.g_StringTable.GetMessage("noob",int.Parse(args[2])));
        panPortrait.Hide();
        if (args.Length == 4) {
            int portraitType = int.Parse (args [3]);
            if (portraitType > 0) {
                panPortrait.m_Rect.width = 512;
                panPortrait.m_Rect.height = 512;
                panPortrait.m_Rect.y = 55;
                if (portraitType == 1) {
                    iPortrait_BeginX = -331;
                    panPortrait.m_Rect.x = 10;
                    // The end position is the scaled x of the resting place, while the slide runs
                    // from an unscaled start.
                    Rect tmpRect = main.g_DesktopGame.GetScaleRect (panPortrait.m_Rect);
                    iPortrait_EndX = (int)tmpRect.x;
                    panPortrait.m_Rect.x = iPortrait_BeginX;
                    panPortrait.m_v2Scale = new Vector2 (-1, 1);
                    fPortraitTime = Time.time + 1f;
                } else if (portraitType == 2) {
                    iPortrait_BeginX = 779;
                    panPortrait.m_Rect.x = 438;
                    Rect tmpRect = main.g_DesktopGame.GetScaleRect (panPortrait.m_Rect);
                    iPortrait_EndX = (int)tmpRect.x;
                    panPortrait.m_Rect.x = iPortrait_BeginX;
                    panPortrait.m_v2Scale = new Vector2 (1, 1);
                    fPortraitTime = Time.time + 1f;
                } else if (portraitType == 11) {
                    panPortrait.m_Rect.x = 10;
                    panPortrait.m_v2Scale = new Vector2 (-1, 1);
                    fPortraitTime = 0f;
                } else if (portraitType == 12) {
                    panPortrait.m_Rect.x = 438;
                    panPortrait.m_v2Scale = new Vector2 (1, 1);
                    fPortraitTime = 0f;
                }
                panPortrait.m_Rect = main.g_DesktopGame.GetScaleRect (panPortrait.m_Rect);
                panPortrait.Show ();
            }
        }
                            
        // With a positive delay the script continues at once and the dialog closes on the next
        // touch through func_dlgwait; otherwise the step waits for a touch.
        dlgdelay=float.Parse(args[1]);
        if(dlgdelay>0){
            dlgtime=Time.time+dlgdelay;
            lbTouch.Show();
            touch=false;
            Next();
        }else{
            Parse_touch(args);
            lbTouch.Show();
        }
        // Runs after Next returns, so commands chained by Next execute before the dialog is made
        // visible.
        ToggleDialog(true);       
    }  
    public virtual void Parse_wait(string[] args) {
        if(args.Length!=2)
            return;
        // For example, "wait 1.5" sets time to now plus 1.5 seconds; any other argument count is
        // ignored.
        time=Time.time+float.Parse(args[1]);
        run_func=func_wait;
    }

    public virtual void Parse_build(string[] args) {
        if(args.Length!=2)
            return;

        // Switches the next box to build mode: func_box then waits for the city upgrade form to
        // select slot boxsel.
        boxmode=ebox.build;
        boxsel=int.Parse(args[1]);
        cFormCityUpgrade tcUpgrade=main.g_DesktopGame.GetForm(typeof(cFormCityUpgrade)) as cFormCityUpgrade;
        if(tcUpgrade != null)
            tcUpgrade.SetNoobIndex(boxsel);

        Next();
    }
    /// <summary>
    /// Places the highlight box from args x, y, width, height, plus optional tooltip message
    /// number, width and height; fewer than five words are ignored. dir picks the arrow side: 0 to
    /// 3 for the four sides, -1 for no arrow, -2 for a box in world coordinates with the arrow on
    /// side 0.
    /// </summary>
    public virtual void CommonBox(string title, int img, int dir, string[]args){
        if(args.Length<5)
            return;
        panTooltip.Hide();
        if(args.Length>=6){            
            // The tooltip defaults to 200 by 70; its width is read only when there are exactly
            // seven words and its height only when there are exactly eight.
            panTooltip.m_Rect.width=200;
            panTooltip.m_Rect.height=70;
            if(args.Length==7)
                panTooltip.m_Rect.width=int.Parse(args[6]);
            if(args.Length==8)
                panTooltip.m_Rect.height=int.Parse(args[7]);
            panTooltip.m_Rect.width*=main.g_DesktopGame.GetScaleRate();
            panTooltip.m_Rect.height*=main.g_DesktopGame.GetScaleRate();
            layTooltip.m_Rect.width=panTooltip.m_Rect.width;
            layTooltip.m_Rect.height=panTooltip.m_Rect.height-20;
            layTooltip.ClearAll();
            layTooltip.ParseMsg(main.g_StringTable.GetMessage("noob", int.Parse(args[5])));
            panTooltip.Show();
        }

        if(title=="boxbuild"){
            cGGPanel.IconVisible=false;
            panBox.m_GUIStyle.border.left=0;
            panBox.m_GUIStyle.border.right=0;
            panBox.m_GUIStyle.border.top=0;
            panBox.m_GUIStyle.border.bottom=0;
            panBox.ClearImageList();
            // Slot 0 gives "ActMask01", slot 4 gives "ActMask05".
            string tmpimg=string.Format("Interface/Texture/ActMask{0:00}", boxsel+1);
            panBox.SetNormalImage(tmpimg);
            //调用建筑空地Icon选中效果
            main.g_CityManager.m_pTerSetMain.ShowHighLight (boxsel);
        }else{
            panBox.m_GUIStyle.border.left=10;
            panBox.m_GUIStyle.border.right=10;
            panBox.m_GUIStyle.border.top=10;
            panBox.m_GUIStyle.border.bottom=10;
            panBox.SetNormalImage(string.Empty);
            if(!object.Equals(panBox.m_Value, title))
                panBox.ClearImageList();
            if(panBox.GetImageCount()==0){
                panBox.AddIconListLocal (img, 4);
                panBox.SetAnimate(true);                
            }
        }
        panBox.m_Value=title;
        panBox.m_Rect.x=float.Parse(args[1]);
        panBox.m_Rect.y=float.Parse(args[2]);
        panBox.m_Rect.width=float.Parse(args[3]);
        // A negative width is a right edge: x 100 with width -300 gives width 200, ending at 300;
        // height works the same from y.
        if(panBox.m_Rect.width<0)
            panBox.m_Rect.width=-panBox.m_Rect.width-panBox.m_Rect.x;

        panBox.m_Rect.height=float.Parse(args[4]);
        if(panBox.m_Rect.height<0)
            panBox.m_Rect.height=-panBox.m_Rect.height-panBox.m_Rect.y;
        
        // Ordinary boxes grow 16 units on each side so the animated frame sits around the target.
        if(title!="boxbuild"){
            panBox.m_Rect.x-=16;
            panBox.m_Rect.y-=16;
            panBox.m_Rect.width+=32;
            panBox.m_Rect.height+=32;
        }
        panBox.m_Rect=main.g_DesktopGame.GetScaleRect(panBox.m_Rect);
        // Truncated to whole pixels so the dimming strips built from these values meet the box
        // edges.
        panBox.m_Rect.x=(int)panBox.m_Rect.x;
        panBox.m_Rect.y=(int)panBox.m_Rect.y;
        panBox.m_Rect.width=(int)panBox.m_Rect.width;
        panBox.m_Rect.height=(int)panBox.m_Rect.height;

        if(dir==-2){
            // World boxes are given relative to the clip area, so its offset is removed before
            // drawing.
            panBox.m_Rect.x-=cGUIDesktop.ClipRect.x;
            panBox.m_Rect.y-=cGUIDesktop.ClipRect.y;
            dir=0;
        }

        panBox.m_OnMouseClick= OnBoxClick;
        panBox.m_bIgnoreMouse=3;
        panBox.m_Value=0;
        panBox.Show();
        panArrow.Hide();
        if(dir>=0){
            int img2=0;
            switch(dir){
                case 0: //Down
                    // Arrow centred on the box and placed above it, with the tooltip to its right.
                    panArrow.m_Rect.x=panBox.m_Rect.x+(panBox.m_Rect.width-panArrow.m_Rect.width)/2;
                    panArrow.m_Rect.y=panBox.m_Rect.y-panArrow.m_Rect.height;
                    img2=90807001;
                    panTooltip.m_Rect.x=panArrow.m_Rect.x+panArrow.m_Rect.width;
                    panTooltip.m_Rect.y=panArrow.m_Rect.y;
                    break;
                case 1: //Up
                    // Arrow centred below the box, tooltip to its left.
                    panArrow.m_Rect.x=panBox.m_Rect.x+(panBox.m_Rect.width-panArrow.m_Rect.width)/2;
                    panArrow.m_Rect.y=panBox.m_Rect.y+panBox.m_Rect.height;
                    img2=90807009;
                    panTooltip.m_Rect.x=panArrow.m_Rect.x-panTooltip.m_Rect.width;
                    panTooltip.m_Rect.y=panArrow.m_Rect.y;
                    break;
                case 2: //Right
                    // Arrow to the left of the box, vertically centred, tooltip further left.
                    panArrow.m_Rect.x=panBox.m_Rect.x-panArrow.m_Rect.width;
                    panArrow.m_Rect.y=panBox.m_Rect.y+(panBox.m_Rect.height-panArrow.m_Rect.height)/2;
                    img2=90807025;
                    panTooltip.m_Rect.x=panArrow.m_Rect.x-panTooltip.m_Rect.width;
                    panTooltip.m_Rect.y=panArrow.m_Rect.y;
                    break;
                case 3: //Left
                    // Arrow to the right of the box, tooltip further right.
                    panArrow.m_Rect.x=panBox.m_Rect.x+panBox.m_Rect.width;
                    panArrow.m_Rect.y=panBox.m_Rect.y+(panBox.m_Rect.height-panArrow.m_Rect.height)/2;
                    img2=90807017;

                    panTooltip.m_Rect.x=panArrow.m_Rect.x+panArrow.m_Rect.width;
                    panTooltip.m_Rect.y=panArrow.m_Rect.y;

                    break;
            }
            panArrow.ClearImageList();
            panArrow.m_ImageValue=img2;
            panArrow.AddIconListLocal (img2, 8);
            panArrow.SetAnimate(true);
            panArrow.Show();
        }else{
            // Without an arrow the tooltip sits left of the box, aligned to its bottom edge.
            panTooltip.m_Rect.x=panBox.m_Rect.x-panTooltip.m_Rect.width;
            panTooltip.m_Rect.y=panBox.m_Rect.y+panBox.m_Rect.height-panTooltip.m_Rect.height;
        }

        rcBox[0] = new Rect(0, 0, 0, 0);
        rcBox[1] = new Rect(0, 0, 0, 0);
        rcBox[2] = new Rect(0, 0, 0, 0);
        rcBox[3] = new Rect(0, 0, 0, 0);

        // The strips cover the screen outside the box. On a 960x640 screen with box
        // (100,200,50,40) and no clip offset they are (0,0,960,200), (0,200,100,40),
        // (150,200,810,40) and (0,240,960,400).
        float ytop= panBox.m_Rect.y+panBox.m_Rect.height;
        float xright= panBox.m_Rect.x+panBox.m_Rect.width;
        if(panBox.m_Rect.y>0)
            rcBox[0]= new Rect(0, 0, main.g_DesktopGame.m_ScreenWidth, panBox.m_Rect.y+cGUIDesktop.ClipRect.y);
        if(main.g_DesktopGame.m_ScreenHeight-ytop>0)
            rcBox[3]= new Rect(0, ytop+cGUIDesktop.ClipRect.y, main.g_DesktopGame.m_ScreenWidth, main.g_DesktopGame.m_ScreenHeight-(ytop+cGUIDesktop.ClipRect.y));
        if(panBox.m_Rect.x>0)
            rcBox[1]= new Rect(0, panBox.m_Rect.y+cGUIDesktop.ClipRect.y, panBox.m_Rect.x+cGUIDesktop.ClipRect.x, panBox.m_Rect.height);
        if(main.g_DesktopGame.m_ScreenWidth-xright>0)
            rcBox[2]= new Rect(xright+cGUIDesktop.ClipRect.x, panBox.m_Rect.y+cGUIDesktop.ClipRect.y, main.g_DesktopGame.m_ScreenWidth-xright, panBox.m_Rect.height);
        

        boxclick=false;
        run_func=func_box;
        // The box becomes the only focus target until func_box or Clear releases it.
        cGUIDesktop.g_NoobFocus=panBox;
        cGUIDesktop.g_NoobFocus.m_bEnabled=true;
    }
    public virtual void Parse_boxworld(string[] args){
        CommonBox("box", 90808001, -2, args);
    }
    public virtual void Parse_box(string[] args){
        CommonBox("box", 90808001, 0, args);
    }
    public virtual void Parse_boxdown(string[] args){
        CommonBox("box", 90808001, 1, args);
    }
    public virtual void Parse_boxleft(string[] args){
        CommonBox("box", 90808001, 2, args);
    }
    public virtual void Parse_boxright(string[] args){
        CommonBox("box", 90808001, 3, args);
    }
    public virtual void Parse_boxno(string[] args){
        CommonBox("box", 90808001, -1, args);
    }
    public virtual void Parse_boxbuild(string[] args){
        CommonBox("boxbuild", 0, -1, args);
    }
    public virtual void Parse_circle(string[] args){
        CommonBox("circle",90809001, 0, args);
    }
    public virtual void Parse_circle2(string[] args){
        CommonBox("circle",90809001, 1, args);
    }
    /// <summary>
    /// Like a plain box, but a click on it or a touch anywhere ends the step, since Parse_touch
    /// replaces func_box with func_touch.
    /// </summary>
    public virtual void Parse_drawbox(string[] args){
        CommonBox("box",90808001, -1, args);
        panBox.m_OnMouseClick= OnBtnNextClick;
        panBox.m_bIgnoreMouse=0;
        panBox.m_Value=99;
        Parse_touch(args);
    }
    /// <summary>
    /// Marks the step as interruptible: RunScript may end this script and start another while it
    /// waits.
    /// </summary>
    public virtual void Parse_boxarea(string[] args){
        CommonBox("box",90808001, -1, args);
        isboxarea = 1;
    }
    
    /// <summary>
    /// Moves the city camera to x y z; any other argument count, or no camera, leaves the script on
    /// this line.
    /// </summary>
    public virtual void Parse_camera(string[] args) {
        if (args.Length != 4)
            return;
        Camera tcCamera=main.g_CityManager.GetCamera();
        if (tcCamera) {
            tcCamera.transform.position=new Vector3(float.Parse(args [1]), float.Parse(args [2]), float.Parse(args [3]));
            Next();
        }
    }
    public virtual void Parse_showui(string[] args){
        if (args.Length != 2)
            return;
        // "quest" opens the quest tab of the common form; any other word is looked up as a form
        // name.
        if(args[1]=="quest")
            (main.g_DesktopGame.GetForm( typeof(cFormCommon) ) as cFormCommon).ShowTab(eFormCommonTab.eTabQuestMain);
        else {
            cGUIForm f = main.g_DesktopGame.GetForm(args[1]) ;
            if (f != null)
                f.Show();
        }
    }
    public virtual void Parse_hideui(string[] args){
        if (args.Length != 2)
            return;
        cGUIForm f = main.g_DesktopGame.GetForm(args[1]);
        if (f != null)
            f.Hide();
    }
    /// <summary>
    /// Waits until the named form is visible; an unknown name never resolves and the step keeps
    /// waiting.
    /// </summary>
    public virtual void Parse_checkui(string[] args){
        if (args.Length != 2)
            return;
        formobj=main.g_DesktopGame.GetForm(args[1]);
        run_func=func_checkui;
    }

    public virtual void Parse_touch(string[] args){
        touch=false;
        run_func=func_touch;
    }
    
    public virtual void Parse_level(string[] args){
        ClearStep();
        Next();
            
    }

    public virtual void Parse_levelbig(string[] args){
        ClearStep();    
        Next();
    }

    /// <summary>
    /// Posts the current entry's flag and ends the script before starting the target file, so the
    /// target runs under the same m_NowCheckPos entry.
    /// </summary>
    public virtual void Parse_goto(string[] args) {       
        Parse_end (null);
        Run(int.Parse(args[1]));
    }
    /// <summary>
    /// Keeps the whole line for OnMultiUse, which applies its numbers only if the player confirms a
    /// skip.
    /// </summary>
    public virtual void Parse_ifskip(string cmd){
        tmpskip_args=cmd;
        ClearStep();
        Next();
    }

    /// <summary>
    /// Hides the form and undoes everything a script changed: build highlight, icons, focus,
    /// camera, scrolling and the VIM form's top setting.
    /// </summary>
    public virtual void Script_end() {        
        showform = false;
        m_bVisible = false;
        if(boxmode==ebox.build)
            main.g_CityManager.m_pTerSetMain.HideHighLight(boxsel);
        cGGPanel.IconVisible=true;
        
        Clear();
        RestoreCamera();        
        cGUIScrollView.ScrollShow = true;

        cGUIForm  tfCommon = main.g_DesktopGame.GetForm( typeof(cFormSysVIM) );
        if (tfCommon != null)
            tfCommon.m_bAlwaysTop = true;
    } 
    public virtual void Parse_end(string[] args) {
        PostFlagToServer();
        Script_end ();
        // Only the "end" command passes arguments, and only it continues with the next entry;
        // callers passing null start their own follow-up.
        if(args!=null){
            m_NowCheckPos++;
            CheckToRun ();
        }   
    }

    /// <summary>
    /// Clears every completion flag locally and sends the zeroed words, using the same two- or
    /// three-word form as PostFlagToServer.
    /// </summary>
    public virtual void ResetAllFlag(){
        main.g_PlayerProp.m_iNewbieStep3=0;
        main.g_PlayerProp.m_iNewbieStep2=0;
        main.g_PlayerProp.m_iNewbieStep=0;

        string message=null;        
        if(__define_noob_96flag__)
            message="newbie_teach 0 0 0";
        else
            message="newbie_teach 0 0";
        
        TcpSocket.MudServerMgr.SInput.SendData(message);
    }
    public virtual void func_wait() {
        if (Time.time < time)
            return;
        ClearStep();
        Next();
    }
    /// <summary>
    /// Closes a delayed dialog on the first touch once dlgtime is set, then gives input back to the
    /// focus box.
    /// </summary>
    public virtual void func_dlgwait(){
        if(dlgtime==0)
            return;
        if(!touch)
            return;
        dlgtime=0;
        ToggleDialog(false);
        if (cGUIDesktop.g_NoobFocus != null)        
            cGUIDesktop.g_NoobFocus.m_bEnabled = true;

    }
    /// <summary>
    /// Ends a touch step by hiding the dialog, box, arrow and image before moving on.
    /// </summary>
    public virtual void func_touch() {
        if (!touch)
            return;
        ToggleDialog(false);
        panBox.Hide();
        panArrow.Hide();
        panImage.Hide();
        ClearStep();
        Next();
        
    }
    /// <summary>
    /// In build mode a click on the box only counts once the upgrade form shows the requested slot;
    /// until then the form is hidden and clicks are discarded. A counted click releases the focus
    /// and moves on.
    /// </summary>
    public virtual void func_box() {
        if(boxmode==ebox.build){
            cFormCityUpgrade tcUpgrade=main.g_DesktopGame.GetForm(typeof(cFormCityUpgrade)) as cFormCityUpgrade;

                if( tcUpgrade != null && tcUpgrade.IsVisible()
                    && tcUpgrade.GetSelectedSlotIndex() == boxsel) {
                    boxmode=ebox.normal;
                    boxclick=true;
                    main.g_CityManager.m_pTerSetMain.HideHighLight(boxsel);
                    cGGPanel.IconVisible=true;
                }
                
                if (boxmode!=ebox.normal) {
                    if (tcUpgrade!=null)
                        tcUpgrade.Hide();
                    boxclick=false;
                }
        }
        if(!boxclick)
            return;
        
        cGUIDesktop.g_NoobFocus=null;
        panBox.Hide();
        panArrow.Hide();
        boxsel=-1;
        ClearStep();
        Next();
    }
    public virtual void func_checkui() {
        if(formobj==null)
            return;
        if(!formobj.IsVisible())
            return;
        ClearStep();
        Next();
    }

    /// <summary>
    /// Also always hides btnSkip, and hides the portrait when the dialog is hidden.
    /// </summary>
    public virtual void ToggleDialog(bool visible) {
        panDialog.SetVisible(visible);
        btnSkip.SetVisible(false);
        if( !visible )
            panPortrait.SetVisible(visible);
    }
    public virtual bool IsDialogVisible(){
        return panDialog.IsVisible();
    }

    /// <summary>
    /// Saves the city camera state and turns off controls 2 and 3 so the player cannot move the
    /// camera during a script; RestoreCamera undoes both.
    /// </summary>
    public virtual void BackupCamera() {        
        main.g_CityManager.BackupCameraParam();
        
        cCityCameraSetting.ToggleControl(2, false);
        cCityCameraSetting.ToggleControl(3, false);        
    }

    /// <summary>
    /// Also clears the upgrade form's tutorial slot set by Parse_build.
    /// </summary>
    public virtual void RestoreCamera() {       
        main.g_CityManager.ResetCameraParam ();
        
        cCityCameraSetting.ToggleControl(2, true);
        cCityCameraSetting.ToggleControl(3, true);        

        cFormCityUpgrade tcUpgrade = main.g_DesktopGame.GetForm(typeof(cFormCityUpgrade)) as cFormCityUpgrade;
        if( tcUpgrade != null )
            tcUpgrade.SetNoobIndex( -1 );
    }
}
