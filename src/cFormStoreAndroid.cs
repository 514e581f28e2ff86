/*
 * Builds the Android store window from the products loaded by main.g_AndroidIAB and takes each
 * purchase through the billing helper and the game server. init_inventory passes the public key
 * and the product id list to the helper. Once the helper reports support and a loaded inventory,
 * OnShow builds one copied panel per product and fills in its icon, title and price. A store click
 * sends code 2 with the product id and remembers that id; IntentPurchase then starts billing for
 * it. OnPaint polls the helper every frame: on success it forwards the id, receipt and signature
 * as code 1, saves them to a local file and asks for consumption. The pending flags keep one
 * purchase in progress until a server reply clears pendingbtnbill, and StartUpCheckTXT either
 * resends a saved receipt or reports code 3.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class cFormStoreAndroid : cGUIForm
{
    public cGUILabel m_TitleLabel;
    public cGUIButton  m_ExitBtn;
    public cGUILabel m_MsgLabel;
    public cGUIScrollPanel m_ScrollPanel;
    public cGUIPanel m_StorePanel;
    public cGUIButton m_StoreBtn;
    /// <summary>
    /// Template labels indexed by their own m_iTag: tag 0 holds the title text and tag 1 holds the
    /// price.
    /// </summary>
    public cGUILabel[] m_StoreLabel;
    public cGUIPanel m_StoreIcon;
    public int btn_number;
    /// <summary>
    /// Widgets of the copied panels, kept in product order and cleared at the start of each
    /// createBtn.
    /// </summary>
    public Array m_RStorePanel;
    public Array m_RStoreBtn;
    public Array m_RStoreLabelPrice;
    public Array m_RStoreLabelCrystal;
    public Array m_RStoreIcon;
    public bool CanShow;
    /// <summary>
    /// Margin in pixels around each panel; createBtn leaves twice this amount between neighbouring
    /// panels.
    /// </summary>
    public int X_offset;
    public int Y_offset;
    /// <summary>
    /// Product ids collected by init_inventory type 1; entries are added on each such call and
    /// never removed here.
    /// </summary>
    public System.Collections.Generic.List<string> inventory;
    public string publickey;
    /// <summary>
    /// pendingbtnbill blocks a new purchase until the server answers. pendingbtnpurchase and
    /// pendingbtnconsume mark which helper result OnPaint is still waiting for.
    /// </summary>
    public bool pendingbtnbill;
    public bool pendingbtnpurchase;
    public bool pendingbtnconsume;
    public bool initconsume;
    public Array initconsumeproduct;
    public int initconsumecount;
    /// <summary>
    /// Integer field 1 of each product entry, collected alongside inventory.
    /// </summary>
    public Array c_consumeitem;
    /// <summary>
    /// Product id stored by OnStoreClick and used by IntentPurchase, which then sets it back to
    /// null.
    /// </summary>
    public string IntentPurchaseProductID;

    public cFormStoreAndroid()
    {
        m_StoreLabel = new cGUILabel[2];
        m_RStorePanel = new Array();
        m_RStoreBtn = new Array();
        m_RStoreLabelPrice = new Array();
        m_RStoreLabelCrystal = new Array();
        m_RStoreIcon = new Array();
        X_offset = 10;
        Y_offset = 10;
        inventory = new System.Collections.Generic.List<string>();
        initconsumeproduct = new Array();
        c_consumeitem = new Array();
    }

    public override void OnNewComponent(cGUIBase obj)
    {
        string m_ID = obj.m_ID;
        if (m_ID == "TitleLabel")
        {
            m_TitleLabel = obj as cGUILabel;
        }
        else if (m_ID == "ExitBtn")
        {
            m_ExitBtn = obj as cGUIButton;
            m_ExitBtn.m_OnMouseClick = OnExitClick;
        }
        else if (m_ID == "MsgLabel")
        {
            m_MsgLabel = obj as cGUILabel;
        }
        else if (m_ID == "ScrollPanel")
        {
            m_ScrollPanel = obj as cGUIScrollPanel;
        }
        else if (m_ID == "StorePanel")
        {
            m_StorePanel = obj as cGUIPanel;
        }
        else if (m_ID == "StoreBtn")
        {
            m_StoreBtn = obj as cGUIButton;
        }
        else if (m_ID == "StoreLabel")
        {
            // Indexes the array by the label's tag, so the template labels must carry tag 0 or 1
            // to fit the two slots.
            m_StoreLabel[obj.m_iTag] = obj as cGUILabel;
        }
        else if (m_ID == "StoreIcon")
        {
            m_StoreIcon = obj as cGUIPanel;
        }
    }

    public virtual void OnExitClick(cGUIBase obj)
    {
        Hide();
    }

    /// <summary>
    /// Sends code 2 with the clicked product's id, looked up by the button's tag, and stores that
    /// id for IntentPurchase.
    /// </summary>
    public virtual void OnStoreClick(cGUIButton obj)
    {
        TcpSocket.MudServerMgr.SIAP_check.SendData(
            "2",main.g_AndroidIAB.Getlist_PurchasesProductId(obj.m_iTag), 
            "0",
            "0",
            "0",
            "0"
        );
        IntentPurchaseProductID = main.g_AndroidIAB.Getlist_PurchasesProductId(obj.m_iTag);
    }

    public override void OnReady()
    {
        if (!main.__define_IAP__) return;
        OnLanguage();
    }

    /// <summary>
    /// Clears every pending flag before setting the texts. OnReady calls this too, so any purchase
    /// in progress loses its flags whenever this runs.
    /// </summary>
    public override void OnLanguage()
    {
        pendingbtnbill = false;
        initconsume = false;
        pendingbtnpurchase = false;
        pendingbtnconsume = false;
        m_TitleLabel.SetCaption(main.g_StringTable.GetMessage("UIStoreMessageTitle_001"));
        m_TitleLabel.SetTextColor(cGUIDesktop.g_GUIColor["90701026"]);
        m_MsgLabel.SetCaption(main.g_StringTable.GetMessage("UIStoreMessageMsg_001"));
        m_MsgLabel.SetTextColor(cGUIDesktop.g_GUIColor["90701025"]);
    }

    /// <summary>
    /// Type 0 takes the public key from item 0 and initialises billing with it. Type 1 reads
    /// product entries and then asks the helper for that inventory. Type 10 repeats the inventory
    /// request using the ids already collected.
    /// </summary>
    public virtual void init_inventory(MudDataMixedArray arr , int type)
    {
        if (type == 0)
        {
            UnityEngine.Debug.Log(RuntimeServices.op_Addition("key is ", arr.GetItem_STRING(0)));
            publickey = arr.GetItem_STRING(0);
            if (publickey != null)
                main.g_AndroidIAB.AndroidIABInit(publickey);
        }
        else if (type == 1)
        {
            // Each entry is a nested array: item 0 is the product id string and item 1 is an
            // integer, and the two are stored in parallel lists.
            for (int i = 0; i < arr.GetCount(); i++)
            {
                MudDataMixedArray mudDataMixedArray = arr.GetItem_MIXEDARRAY(i);
                c_consumeitem.Add(mudDataMixedArray.GetItem_INT(1));
                inventory.Add(mudDataMixedArray.GetItem_STRING(0));
            }
            if (inventory != null)
                main.g_AndroidIAB.AndroidIABInventory(
                    inventory
                );
        }
        else if (type == 10)
        {
            if (inventory != null)
                main.g_AndroidIAB.AndroidIABInventory(
                    inventory
                );
        }
    }

    /// <summary>
    /// Rebuilds the scroll panel from scratch: the old children and all per-product lists are
    /// cleared, and then number copies of m_StorePanel are added.
    /// </summary>
    public virtual void createBtn(int number)
    {
       
        m_ScrollPanel.m_ChildList.Clear();
        m_RStorePanel.Clear();
        m_RStoreBtn.Clear();
        m_RStoreLabelPrice.Clear();
        m_RStoreLabelCrystal.Clear();
        m_RStoreIcon.Clear();
        
        for (int i = 0; i < number; i++)
        {
            cGUIPanel cGUIPanel = new cGUIPanel();
            cGUIPanel.m_GUIStyle = new GUIStyle();
            m_StorePanel.CopyTo(cGUIPanel);
            cGUIPanel.SetVisible(true);
            // Two columns. For example, with a 200-wide, 80-tall panel and offsets of 10, entries
            // 0, 1 and 2 land at (10,10), (230,10) and (10,110).
            int num2 = (int) ((i % 2) * (X_offset * 2 + cGUIPanel.m_Rect.width) + X_offset);
            int num3 = (int) ((i / 2) * (Y_offset * 2 + cGUIPanel.m_Rect.height) + Y_offset);
            cGUIPanel.m_Rect.x    = num2 ;
            cGUIPanel.m_Rect.y    = num3 ;
            m_ScrollPanel.m_ChildList.Add(cGUIPanel);
            int count = cGUIPanel.m_ChildList.Count;
            // The panel tag gives the product index, which is the same as its position in
            // m_RStorePanel.
            m_RStorePanel.Add(cGUIPanel);
            (m_RStorePanel[i] as cGUIPanel).m_iTag = i;
            for (int j = 0; j < count; j++)
            {
                string a = (cGUIPanel.m_ChildList[j] as cGUIBase).m_ID;
                if (a == "StoreBtn")
                {
                    // Reading element i right after Add only works if each copied panel holds
                    // exactly one child of this kind, so that list position matches the panel
                    // index.
                    m_RStoreBtn.Add(cGUIPanel.m_ChildList[j] as cGUIButton);
                    (m_RStoreBtn[i] as cGUIButton).m_OnMouseClick = btn => OnStoreClick(btn as cGUIButton);
                    (m_RStoreBtn[i] as cGUIButton).m_iTag = i;
                }
                else if (a == "StoreIcon")
                {
                    // Icons and labels ignore the mouse, which leaves the button as the only click
                    // target on the panel.
                    m_RStoreIcon.Add(cGUIPanel.m_ChildList[j] as cGUIPanel);
                    (m_RStoreIcon[i] as cGUIPanel).SetIgnoreMouse(true);
                }
                else if (a == "StoreLabel")
                {
                    int m_iTag = (cGUIPanel.m_ChildList[j] as cGUIBase).m_iTag;
                    if (m_iTag == 0)
                    {
                        m_RStoreLabelCrystal.Add(cGUIPanel.m_ChildList[j] as cGUILabel);
                        (m_RStoreLabelCrystal[i] as cGUILabel).SetIgnoreMouse(true);
                    }
                    else if (m_iTag == 1)
                    {
                        m_RStoreLabelPrice.Add(cGUIPanel.m_ChildList[j] as cGUILabel);
                        (m_RStoreLabelPrice[i] as cGUILabel).SetIgnoreMouse(true);
                    }
                }
            }
            // Called on the scroll panel each time a panel is added, not once after the loop.
            m_ScrollPanel.OnReady();
        }
    }

    /// <summary>
    /// Count must not exceed the number of panels from the last createBtn. Every icon gets the same
    /// texture, the tag-0 label gets the product title and the tag-1 label gets the price.
    /// </summary>
    public virtual void ShowBtn(int Count)
    {
        string str = "Assets/Resources/Interface/Texture/In_icon041.tga";
        for (int i = 0; i < Count; i++)
        {
            (m_RStoreIcon[i] as cGUIPanel).SetIcon(str);
            (m_RStoreLabelCrystal[i] as cGUILabel).SetCaption(main.g_AndroidIAB.Getlist_PurchasesTitle(i));
            (m_RStoreLabelPrice[i] as cGUILabel).SetCaption(main.g_AndroidIAB.Getlist_PurchasesPrice(i));
        }
    }
    /// <summary>
    /// With IAP turned off, the form stays hidden. Otherwise it logs the helper's state and every
    /// product, then builds the list only when the helper reports both support and a loaded
    /// inventory.
    /// </summary>
    public override void OnShow()
    {
        if (!main.__define_IAP__)
            m_bVisible = false;
        else
        {
            UnityEngine.Debug.Log("Show:");
            UnityEngine.Debug.Log((RuntimeServices.op_Addition("support? :", main.g_AndroidIAB.GetIsSupport()) != null) ? "successsupport" : "failsuport");
            UnityEngine.Debug.Log((RuntimeServices.op_Addition("get inventory? :", main.g_AndroidIAB.GetIsIventorySuccess()) != null) ? "successinventory" : "failinventory");
            UnityEngine.Debug.Log(RuntimeServices.op_Addition("how many item :", main.g_AndroidIAB.GetList_PurchaseCount().ToString()));
            UnityEngine.Debug.Log("done coffecient");
            for (int i = 0; i < main.g_AndroidIAB.GetList_PurchaseCount(); i++)
            {
                UnityEngine.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("the ", i), " item title :"), main.g_AndroidIAB.Getlist_PurchasesTitle(i)), " item price :"), main.g_AndroidIAB.Getlist_PurchasesPrice(i)), " item priductID :"), main.g_AndroidIAB.Getlist_PurchasesProductId(i)));
            }
            if (main.g_AndroidIAB.GetIsSupport())
            {
                if (main.g_AndroidIAB.GetIsIventorySuccess())
                {
                    CanShow = true;
                    btn_number = main.g_AndroidIAB.GetList_PurchaseCount();
                    UnityEngine.Debug.Log("get inventory");
                }
                else
                {
                    UnityEngine.Debug.Log(RuntimeServices.op_Addition("error occur :", main.g_AndroidIAB.GetErrorString()));
                }
            }
            else
            {
                UnityEngine.Debug.Log(RuntimeServices.op_Addition("error occur :", main.g_AndroidIAB.GetErrorString()));
            }
            // Nothing in this class sets CanShow back to false, so after one success later shows
            // rebuild with the btn_number stored last.
            if (CanShow)
            {
                createBtn(btn_number);
                ShowBtn(btn_number);
            }
        }
    }

    /// <summary>
    /// Polls the helper every frame while a purchase is pending. The purchase result is handled
    /// before the consume result, so a success first turns pendingbtnconsume on and a later frame
    /// then sees the consume outcome.
    /// </summary>
    public override void OnPaint()
    {
        base.OnPaint();
        if (pendingbtnbill)
        {
            // Acts only once the helper has receipt data. Clearing pendingbtnpurchase first stops
            // this branch from sending the same purchase again on the next frame.
            if (main.g_AndroidIAB.GetIsPurchaseSuccess() && pendingbtnpurchase)
            {
                if (main.g_AndroidIAB.GetPurchaseInfo() != null)
                {
                    string[] verifyresult = new string[3];
                    pendingbtnpurchase = false;
                    pendingbtnconsume = true;
                    TcpSocket.MudServerMgr.SIAP_check.SendData(
                        "1",
                        main.g_AndroidIAB.GetPurchaseProductID()    ,/// item id
                        main.g_AndroidIAB.GetPurchaseInfo()         ,/// send to server the json data from google play
                        main.g_AndroidIAB.GetPurchaseVerify()       ,/// send to server the  signature data from google play
                        "2",
                        "null"
                    );
                    UnityEngine.Debug.Log("success pruchase productID");
                    UnityEngine.Debug.Log("productID:" + main.g_AndroidIAB.GetPurchaseProductID());
                    UnityEngine.Debug.Log("product JSON" + main.g_AndroidIAB.GetPurchaseInfo());
                    UnityEngine.Debug.Log("product verify" + main.g_AndroidIAB.GetPurchaseVerify());
                    main.g_AndroidIAB.changepurchasesuccessmode();
                    main.g_AndroidIAB.ConsumeItem(main.g_AndroidIAB.GetPurchaseProductID());
                    UnityEngine.Debug.Log("success for purchase success ,send to gamer server and next to send google to consume ");
                    verifyresult[0] = main.g_AndroidIAB.GetPurchaseProductID();
                    verifyresult[1] = main.g_AndroidIAB.GetPurchaseInfo();
                    verifyresult[2] = main.g_AndroidIAB.GetPurchaseVerify();
                    // Saves the id, receipt and signature so that StartUpCheckTXT can resend them
                    // if the server never confirms; CheckForEndPurchase removes the file.
                    SaveJsonVerifyTXT(
                        main.g_BuyAndroidFileName,
                            verifyresult
                        );
                }
            }
            else if (main.g_AndroidIAB.GetIsPurchaseFail() && pendingbtnpurchase)
            {
                // A failed purchase cancels both waits and tells the server with code 3, but
                // pendingbtnbill stays set until the server replies.
                main.g_AndroidIAB.changepurchasefailmode();
                pendingbtnpurchase = false;
                pendingbtnconsume = false;
                 TcpSocket.MudServerMgr.SIAP_check.SendData(
                    "3",
                     "0",
                    "0",
                    "0",
                    "0",                             
                    "0"
                );
                
                UnityEngine.Debug.Log(RuntimeServices.op_Addition("purchase item fail. error is ", main.g_AndroidIAB.GetErrorString()));
            }
            // The consume outcome only resets flags and logs; the server is not told here.
            if (main.g_AndroidIAB.GetIsConsumeSuccess() && pendingbtnconsume)
            {
                pendingbtnconsume = false;
                UnityEngine.Debug.Log("success consume product from google play ");
                main.g_AndroidIAB.changeconsumesuccessmode();
            }
            else if ((main.g_AndroidIAB.GetIsConsumeFail() && pendingbtnconsume))
            {
                main.g_AndroidIAB.changeconsumefailmode();
                pendingbtnconsume = false;
                UnityEngine.Debug.Log(RuntimeServices.op_Addition("consume item fail. error is ", main.g_AndroidIAB.GetErrorString()));
            }
        }
    }

    /// <summary>
    /// A server reply of either kind ends the purchase so IntentPurchase can start another one.
    /// </summary>
    public virtual void PurchaseSuccessFromServer(MudDataMixedArray arr)
    {
        UnityEngine.Debug.Log("from game server : success purchase item");
        pendingbtnbill = false;
    }

    public virtual void PurchaseFailFromServer()
    {
        UnityEngine.Debug.Log("from game server : fail purchase item");
        pendingbtnbill = false;
    }

    /// <summary>
    /// Starts billing only when no purchase is pending. A repeated call while one is pending does
    /// nothing and keeps the stored id.
    /// </summary>
    public virtual void IntentPurchase()
    {
        if (!pendingbtnbill)
        {
            pendingbtnbill = true;
            pendingbtnpurchase = true;
            main.g_AndroidIAB.PurchaseItem(IntentPurchaseProductID);
            IntentPurchaseProductID = null;
        }
    }

    /// <summary>
    /// If a saved receipt exists, it is sent again as code 1; if not, code 3 is sent.
    /// </summary>
    public virtual void StartUpCheckTXT()
    {
        string[] LoadArray = LoadJsonVerifyTXT(main.g_BuyAndroidFileName);
        if (LoadArray != null)
        {
            UnityEngine.Debug.Log("by success but doesnt not sent to game server");
            TcpSocket.MudServerMgr.SIAP_check.SendData(
                "1",
                LoadArray[0],/// item id 
                LoadArray[1],/// json string
                LoadArray[2],/// verify string 
                "2",
                "null"
            );
        }
        else
        {
            
            UnityEngine.Debug.Log("by fail and doesnt not sent to game server");
             TcpSocket.MudServerMgr.SIAP_check.SendData(
                    "3",
                     "0",
                    "0",
                    "0",
                    "0",                             
                    "0"
                );
        }
    }

    /// <summary>
    /// Removes the saved receipt once the purchase is finished, so StartUpCheckTXT will not resend
    /// it.
    /// </summary>
    public virtual void CheckForEndPurchase()
    {
        DeleteJsonVerifyTXT(
            main.g_BuyAndroidFileName
        );
    }

    public virtual void DeleteJsonVerifyTXT(string filename)
    {
        string path = cStringTable.ParseFilePath(filename);
        if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
        }
    }

    /// <summary>
    /// Returns null when no file exists. Otherwise it returns the three lines in the order
    /// SaveJsonVerifyTXT writes them, with null for any line that is missing.
    /// </summary>
    public virtual string[] LoadJsonVerifyTXT(string filename)
    {
        string path = cStringTable.ParseFilePath(filename);
        string[] verifyresult = new string[3];
        if (System.IO.File.Exists(path))
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(path);
            if (sr != null)
            {
                verifyresult[0] = sr.ReadLine();
                verifyresult[1] = sr.ReadLine();
                verifyresult[2] = sr.ReadLine();
                sr.Close();
            }
            return verifyresult;
        }
        return null;
    }

    /// <summary>
    /// File.CreateText replaces any earlier receipt, so only the latest purchase is kept; str must
    /// hold at least three entries.
    /// </summary>
    public virtual void SaveJsonVerifyTXT(string filename, string[] str)
    {
        string path = cStringTable.ParseFilePath(filename);
        System.IO.StreamWriter sw = System.IO.File.CreateText(path);
        if (sw != null)
        {
            sw.WriteLine(str[0]);
            sw.WriteLine(str[1]);
            sw.WriteLine(str[2]);
            sw.Close();
        }
    }
}
