/*
 * Owns the game's TCP connection and carries all its traffic. The async connect, read and write
 * callbacks only set flags or queue data. Update runs every frame and turns those flags into
 * dialogs and callbacks, starts at most one write and one read, and has the client manager run the
 * decoded commands. Outgoing packets come in through OnSend and wait in a locked queue; they are
 * encoded with a running key, and Close resets that key along with the expectation of a version
 * header on the first data received. A second path connects to a login host with a ticket and
 * holds further sends until ClearTicketEvent.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using Array = System.Array;

[Serializable]
public class TcpSocket : MonoBehaviour
{
    [NonSerialized]
    public static MudClientManager MudClientMgr;
    [NonSerialized]
    public static MudServerManager MudServerMgr;
    /// <summary>
    /// Receives -1 on a login connect error, 0 when connected and 1 on a disconnect.
    /// </summary>
    [NonSerialized]
    private static IntCallBack m_OnNetCallback;
    private bool m_IsConnected;
    public string m_Host;
    public int m_Port;
    public string m_Ticket;
    public string m_RealAccount;
    private System.Net.Sockets.TcpClient m_ClientSocket;
    private System.Net.Sockets.NetworkStream m_NetworkStream;
    /// <summary>
    /// The receive and decode buffers hold 65535 bytes, but each read asks for at most BUFFSIZE.
    /// </summary>
    private int DEFAULT_BUFFER_LENGTH;
    private byte[] m_szRecvBuffer;
    private byte[] m_szDecodeBuffer;
    /// <summary>
    /// These are the running cipher keys, and Encrypt uses only their first byte. While FirstEncode
    /// or FirstDecode is false, the stored key is ignored and the key comes from the packet's first
    /// byte instead.
    /// </summary>
    private byte[] decode_key;
    private byte[] encode_key;
    private bool FirstDecode;
    private bool FirstEncode;
    /// <summary>
    /// m_LastSend is a copy of the packet that was started most recently. m_LastLoginSend keeps
    /// that copy across a reconnect so that ClearTicketEvent can queue it again.
    /// </summary>
    [NonSerialized]
    private static byte[] m_LastSend;
    [NonSerialized]
    private static byte[] m_LastLoginSend;
    private bool m_SendProcessing;
    private bool m_ReadProcessing;
    public string m_szType;
    /// <summary>
    /// Set from the async callbacks and read in Update, which runs on the Unity main thread.
    /// </summary>
    private eNetEvent m_eNetEvent;
    /// <summary>
    /// Moves from None to CheckWait once the ticket is sent, then to BeginWait after the next write
    /// completes. While it is BeginWait, DoSend sends nothing until ClearTicketEvent.
    /// </summary>
    private eTicketEvent m_eTicketEvent;
    private bool bSITest;

    public TcpSocket()
    {
        m_Ticket = string.Empty;
        m_RealAccount = string.Empty;
        DEFAULT_BUFFER_LENGTH = 65535;
        m_szRecvBuffer = new byte[DEFAULT_BUFFER_LENGTH];
        m_szDecodeBuffer = new byte[DEFAULT_BUFFER_LENGTH];
        decode_key = new byte[1024];
        encode_key = new byte[1024];
        m_szType = string.Empty;
        m_eNetEvent = eNetEvent.eNoThing;
        m_eTicketEvent = eTicketEvent.None;
    }

    [NonSerialized]
    private static System.Collections.Generic.List<byte[]> m_SendArray = new System.Collections.Generic.List<byte[]>();
    [NonSerialized]
    public static int BUFFSIZE = 16384;

    public static void SetNetCallback(IntCallBack func)
    {
        m_OnNetCallback = func;
    }

    public virtual bool IsConnected()
    {
        return m_IsConnected;
    }

    public static void DebugString(string str)
    {
        cFormChat form_of_type = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChat)) as cFormChat;
        if (form_of_type != null)
            form_of_type.AddTextToInfo(str);
    }

    public virtual void PopMessage(string msgid)
    {
        // The OK button goes to the login error handler when the login, hero select or hero
        // creation form is visible, or when the main top form exists but is hidden.
        bool is_show_back_ok = false;
        var _form_of_type = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLogin));
        var _form_of_type_2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSelectHero));
        var _form_of_type_3 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCreateHero));
        var _form_of_type_4 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop));
        if (_form_of_type != null && _form_of_type.IsVisible())
            is_show_back_ok = true;
        if (!is_show_back_ok && _form_of_type_2 != null && _form_of_type_2.IsVisible())
            is_show_back_ok = true;
        if (!is_show_back_ok && _form_of_type_3 != null && _form_of_type_3.IsVisible())
            is_show_back_ok = true;
        if (!is_show_back_ok && _form_of_type_4 != null && !_form_of_type_4.IsVisible())
            is_show_back_ok = true;
        cFormNoobScript noobform = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormNoobScript)) as cFormNoobScript;
        if (noobform != null && noobform.IsVisible())
            noobform.Script_end();
        cFormMultiUse multi_use = (cFormMultiUse)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
        if (multi_use != null)
        {
            multi_use.m_OnSelected = null;
            if (is_show_back_ok)
            {
                cFormLogin login = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLogin)) as cFormLogin;
                if (login != null)
                    multi_use.m_OnSelected = login.LoginError;
            }

            multi_use.SetContent(main.g_StringTable.GetMessage("multiuse_0002"),
                    main.g_StringTable.GetMessage(msgid), 1);
            multi_use.Popup();
        }
    }

    public virtual void Start()
    {
    }

    public virtual void Init()
    {
        // Sets OnSend as MudServer's send function, then creates the managers that Update and
        // OnRead use.
        MudServer.SEND_FUNC = OnSend;
        MudClientMgr = new MudClientManager();
        MudServerMgr = new MudServerManager();
        if (main.__define_qa__)
        {
            m_Host = "192.168.1.232";
            m_Port = 4600;
        }
        else
        {
            m_Host = "203.0.113.10";
            m_Port = 4700;
        }
        // The region flags override the QA choice. The last else belongs to the eng check, so when
        // the ralvilor flag is set without eng, the host goes back to the non-QA default. If none
        // of these flags is set, the earlier choice stays.
        if (main.__define_gbcb__)
        {
            m_Host = "login1.example";
            m_Port = 4200;
            if (main.__define_apple__)
                m_Port = 4300;
        }
        else if (main.__define_Brirovo__)
        {
            m_Host = "203.0.113.11";
            m_Port = 4500;
        }
        else if (main.__define_ralvilor_cb__)
        {
            m_Host = "login2.example";
            m_Port = 4200;
        }
        else if (main.__define_ralvilor__)
        if (main.__define_eng__)
        {
            m_Host = "203.0.113.12";
            m_Port = 4500;
        }
        else
        {
            m_Host = "203.0.113.10";
            m_Port = 4700;
        }
    }
    public virtual void Update()
    {
        // After a failed connect to the login host, this frame only offers a retry and does no
        // socket work.
        if (m_eNetEvent != eNetEvent.eOnLoginSError)
        {
            if (m_eNetEvent == eNetEvent.eOnLoginError)
            {
                this.PopMessage("loginerr_0022");
                if (m_OnNetCallback != null)
                    m_OnNetCallback(-1);
                m_eNetEvent = eNetEvent.eNoThing;
            }
            else
            {
                if (!m_IsConnected)
                    return;
                if (object.ReferenceEquals(m_ClientSocket, null) || object.ReferenceEquals(m_ClientSocket.Client, null) || object.ReferenceEquals(m_NetworkStream, null))
                {
                    this.Disconnect();
                }
                else
                {
                    // When the socket has dropped, the last packet is saved for sending after a
                    // reconnect. The connection is then closed, callback 1 fires and a retry is
                    // requested.
                    if (!m_ClientSocket.Connected)
                    {
                        if (m_LastSend != null)
                        {
                            m_LastLoginSend = null;
                            m_LastLoginSend = new byte[((Array)m_LastSend).Length];
                            Encrypt.Memcopy(m_LastLoginSend, 0, m_LastSend, 0, ((Array)m_LastSend).Length);
                        }

                        this.Disconnect();
                        cVIMControl.CallRetry();
                    }
                    else
                    {
                        if (m_eNetEvent == eNetEvent.eOnConnect)
                        {
                            if (m_OnNetCallback != null)
                                m_OnNetCallback(0);
                            m_eNetEvent = eNetEvent.eNoThing;
                        }
                        else if (m_eNetEvent == eNetEvent.eOnSendTicket)
                        {
                            m_eNetEvent = eNetEvent.eNoThing;
                            main.SwitchToNetSlave();
                            // Packets queued before the switch are discarded.
                            lock (m_SendArray)
                                m_SendArray.Clear();
                            ((NetPacketServer)TcpSocket.MudServerMgr.SLLogin).SetFirstSend(false);
                            TcpSocket.MudServerMgr.SLLogin.SendData(this.m_RealAccount, this.m_Ticket);
                            m_eTicketEvent = eTicketEvent.CheckWait;
                        }

                        // Sending and reading each start at most one async operation per frame,
                        // and the received commands are run here on the main thread.
                        this.DoSend();
                        this.DoRead();
                        TcpSocket.MudClientMgr.DoNetCommandList();
                    }
                }
            }
        }
        else
        {
            // A retry is requested only if its dialog is not already showing.
            if (!cVIMControl.IsVisible())
                cVIMControl.CallRetry();
            m_eNetEvent = eNetEvent.eNoThing;
        }
    }
    public virtual void OnApplicationQuit()
    {
        Close();
    }
    public virtual void Close()
    {
        if (m_NetworkStream != null)
        {
            m_NetworkStream.Close();
            m_NetworkStream = null;
        }
        if (m_ClientSocket != null)
        {
            m_ClientSocket.Close();
            m_ClientSocket = null;
        }
        m_IsConnected = false;
        m_ReadProcessing = false;
        m_SendProcessing = false;
        // Clearing the queue and both First flags means the next connection starts a new cipher
        // chain and expects a new version header.
        lock (m_SendArray)
            m_SendArray.Clear();
        if (TcpSocket.MudClientMgr != null)
            MudClientMgr.Reset();
        FirstDecode = false;
        FirstEncode = false;
        m_eNetEvent = eNetEvent.eNoThing;
    }

    public virtual void Disconnect()
    {
        Close();
        if (m_OnNetCallback != null)
            m_OnNetCallback(1);
    }

    public virtual void DoConnect()
    {
        string path = string.Empty;
        path = RuntimeServices.op_Addition(Application.persistentDataPath, "/config.txt");
        if (path.Length > 0 && System.IO.File.Exists(path))
        {
            System.IO.StreamReader text_reader = new System.IO.StreamReader(path);
            if (!object.ReferenceEquals(text_reader, null))
            {
                m_Host = text_reader.ReadLine();
                m_Port = UnityBuiltins.parseInt(text_reader.ReadLine());
                string line = text_reader.ReadLine();
                if (line != null)
                {
                    float bundle = 0;
                    string[] data = line.Split('.');
                    for (int i = 0; i < data.Length; ++i)
                    {
                        if (i == 0)
                            bundle = UnityBuiltins.parseInt(data[i]);
                        else if (i == 1)
                            bundle += UnityBuiltins.parseInt(data[i]) / 10.0f;
                        else if (i == 2)
                            bundle += UnityBuiltins.parseInt(data[i]) / 100.0f;
                        else
                            bundle += UnityBuiltins.parseInt(data[i]) / 1000.0f;
                    }
                    main.g_iBundle = bundle;
                    main.__version_check__ = true;
                }
                text_reader.Close();
            }
        }
        m_ClientSocket = new System.Net.Sockets.TcpClient();
        // ReceiveTimeout is in milliseconds. The connect is async and finishes in OnEndConnected
        // on a callback thread.
        m_ClientSocket.ReceiveTimeout = 1000;
        string log_txt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Connect to ", m_Host), ":"), (object)m_Port);
        UnityEngine.Debug.Log(log_txt);
        DebugString(log_txt);
        try
        {
            m_ClientSocket.BeginConnect(m_Host, m_Port, OnEndConnected, null);
        }
        catch (Exception)
        {
            this.Close();
        }
    }

    public virtual void OnEndConnected(IAsyncResult ar)
    {
        try
        {
            // If EndConnect throws, Close sets m_ClientSocket to null, so the check below reports
            // a login error.
            m_ClientSocket.EndConnect(ar);
        }
        catch (Exception)
        {
            this.Close();
        }
        if (m_ClientSocket == null || !m_ClientSocket.Connected)
        {
            this.Close();
            m_eNetEvent = eNetEvent.eOnLoginError;
        }
        else
        {
            m_NetworkStream = m_ClientSocket.GetStream();
            m_eNetEvent = eNetEvent.eOnConnect;
            m_IsConnected = true;
        }
    }

    public virtual void ReconnectSlogin()
    {
        m_ClientSocket = new System.Net.Sockets.TcpClient();
        m_ClientSocket.ReceiveTimeout = 1000;
        try
        {
            m_ClientSocket.BeginConnect(m_Host, m_Port, OnEndConnecToSLogin, null);
        }
        catch (Exception)
        {
            this.Close();
        }
    }

    public virtual void ConnectToSLogin(string Ticket, string TargetIp)
    {
        m_Ticket = Ticket;
        string[] tokens = null;
        // TargetIp has the form host#port, so "h#4700" gives host h and port 4700. Any saved login
        // packet is dropped here.
        tokens = TargetIp.Split(new char[] { '#' });
        m_Host = tokens[0];
        m_Port = UnityBuiltins.parseInt(tokens[1]);
        m_LastLoginSend = null;
        this.ReconnectSlogin();
    }

    public virtual void OnEndConnecToSLogin(IAsyncResult ar)
    {
        // A failure sets eOnLoginSError, which Update answers with a retry prompt. Success makes
        // Update send the ticket.
        if (!m_ClientSocket.Connected)
        {
            this.Close();
            m_eNetEvent = eNetEvent.eOnLoginSError;
        }
        else
        {
            m_ClientSocket.EndConnect(ar);
            m_NetworkStream = m_ClientSocket.GetStream();
            m_eNetEvent = eNetEvent.eOnSendTicket;
            m_IsConnected = true;
        }
    }

    public virtual void OnSend(byte[] buffer, int size)
    {
        if (size <= 0)
            return;
        // The caller's buffer is copied, so the caller can reuse it as soon as this returns.
        byte[] _buffer = new byte[size];
        Encrypt.Memcopy(_buffer, 0, buffer, 0, size);
        lock (m_SendArray)
            m_SendArray.Add(_buffer);
    }
    public virtual void ReSend()
    {
        // Queues the last started packet again, but only when nothing else is waiting.
        lock (m_SendArray)
            if (m_SendArray.Count == 0 && m_LastSend != null && ((Array)m_LastSend).Length > 0)
                m_SendArray.Add(m_LastSend);
    }
    public virtual void DoSend()
    {
        if (null == this.m_NetworkStream)
            return;
        // Only one write is in flight at a time, and BeginWait holds every send until
        // ClearTicketEvent.
        if (m_SendArray.Count == 0)
            return;
        if (this.m_SendProcessing)
            return;
        if (m_eTicketEvent == eTicketEvent.BeginWait)
            return;

        this.m_SendProcessing = true;

        byte[] _buffer;
        lock (m_SendArray)
            _buffer = (byte[])m_SendArray[0];
        int _buffer_size = ((Array)_buffer).Length;
        // The unencoded packet is saved before encoding, for ReSend and for a reconnect.
        m_LastSend = null;
        m_LastSend = new byte[_buffer_size];
        Encrypt.Memcopy(m_LastSend, 0, _buffer, 0, _buffer_size);
        byte[] szEncodeBuffer = new byte[m_ClientSocket.SendBufferSize];
        int[] encodeLen = { 0 };
        // A connection's first packet is sent with first = 1, so its leading byte goes out plain
        // and becomes the key.
        Encrypt.encode_do_encode(_buffer, _buffer_size, szEncodeBuffer, encodeLen, encode_key, (FirstEncode ? 0 : 1));
        FirstEncode = true;
        try
        {
            m_NetworkStream.BeginWrite(szEncodeBuffer, 0, encodeLen[0], OnWrite, null);
        }
        catch (Exception)
        {
            m_SendProcessing = false;
        }
    }
    public virtual void OnWrite(IAsyncResult ar)
    {
        if (null == this.m_NetworkStream)
        {
            this.m_SendProcessing = false;
            return;
        }

        // A failed EndWrite clears the busy flag but keeps the packet at the head, so the next
        // DoSend tries it again.
        try
        {
            this.m_NetworkStream.EndWrite(ar);
        }
        catch (Exception)
        {
            this.m_SendProcessing = false;
            return;
        }

        lock (m_SendArray)
            m_SendArray.RemoveAt(0);
        this.m_SendProcessing = false;
        if (m_eTicketEvent == eTicketEvent.CheckWait)
            m_eTicketEvent = eTicketEvent.BeginWait;
    }
    public virtual void DoRead()
    {
        if (null == this.m_NetworkStream)
            return;
        if (this.m_ReadProcessing)
            return;
        // A read starts only when data is already waiting, so Update never starts a read on an
        // idle stream.
        if (this.m_NetworkStream.DataAvailable)
        {
            this.m_ReadProcessing = true;
            try
            {
                this.m_NetworkStream.BeginRead(m_szRecvBuffer, 0, BUFFSIZE, OnRead, null);
            }
            catch (Exception)
            {
                this.m_ReadProcessing = false;
            }
        }
    }
    public virtual void OnRead(IAsyncResult ar)
    {
        if (this.m_NetworkStream == null)
        {
            this.m_ReadProcessing = false;
            return;
        }
        int data_length = 0;
        try
        {
            data_length = this.m_NetworkStream.EndRead(ar);
        }
        catch (Exception)
        {
            this.m_ReadProcessing = false;
            return;
        }
        if (data_length > 0)
        {
            int[] decodeLen = { 0 };
            Encrypt.encode_do_decode(m_szRecvBuffer, data_length, m_szDecodeBuffer, decodeLen, decode_key, (FirstDecode ? 0 : 1));
            int[] err = new int[1];
            int _data_length = 0;
            // The first decoded data must begin with the version header. FirstDecode stays false
            // until ResolveVersionTagPacket succeeds, and the header is removed before the
            // commands are parsed.
            if (!FirstDecode)
            {
                _data_length = Encrypt.ResolveVersionTagPacket(m_szDecodeBuffer, decodeLen[0], err);
                FirstDecode = _data_length >= 0;
            }
            else
                _data_length = decodeLen[0];
            // Decoded bytes go to the client manager here on the callback thread; Update later
            // calls DoNetCommandList on the main thread.
            TcpSocket.MudClientMgr.PacketBufferToFunctionList(m_szDecodeBuffer, _data_length);
        }
        this.m_ReadProcessing = false;
    }

    public virtual void SetRealAccount(string account)
    {
        this.m_RealAccount = account;
        return;
    }

    public virtual void ClearTicketEvent()
    {
        // Ending the wait lets DoSend resume and queues again any packet saved across the
        // reconnect. The server message is confirmed only when the main top form is visible.
        m_eTicketEvent = eTicketEvent.None;
        if (m_LastLoginSend != null && ((Array)m_LastLoginSend).Length > 0)
        {
            lock (m_SendArray)
                m_SendArray.Add(m_LastLoginSend);
            m_LastLoginSend = null;
        }
        cGUIForm mainform = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop));
        if (mainform != null && mainform.IsVisible())
            cVIMControl.ConfirmServerMsg();
        return;
    }

    public virtual void Main()
    {
    }
}
