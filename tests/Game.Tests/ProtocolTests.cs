/*
 * Drives the game's network code from both ends of the wire. Wire builds server-side bytes:
 * big-endian fields, typed mixed items and six-byte frames. Server and Client subclass the packet
 * classes, so a field list written by one can be read back by the other, and the cipher and
 * version-tag helpers are checked directly. The login tests feed Wire frames into MudClient's
 * dispatch and decode what the client hands to MudServer.SEND_FUNC. Every class sits in the "Game"
 * xUnit collection, so they run one after another and never at once against the shared statics on
 * main, TcpSocket and FrameLoop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;
using Array = UnityScript.Lang.Array;

// Builds what a server sends: fields as NetPacketClient reads them, the mixed layout of
// MudDataMixedArray, and MudClient's frames.
class Wire
{
	/// <summary>
	/// Code-page encodings such as big5 are only available on .NET Core after
	/// CodePagesEncodingProvider is registered, so the getter registers it before each lookup.
	/// </summary>
	static Encoding Big5 { get { Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); return Encoding.GetEncoding("big5"); } }
	/// <summary>
	/// Bytes pile up in call order, and ToArray copies them out.
	/// </summary>
	readonly List<byte> m_B = new List<byte>();

	public Wire B(int v) { m_B.Add((byte)v); return this; }
	/// <summary>
	/// W writes the high byte first, so W(258) gives 01 02.
	/// </summary>
	public Wire W(int v) { m_B.Add((byte)(v >> 8)); m_B.Add((byte)v); return this; }
	/// <summary>
	/// A 32-bit value is written as two words, high word first: L(70000) gives W(1) then W(70000),
	/// that is 00 01 11 70.
	/// </summary>
	public Wire L(int v) { W(v >> 16); return W(v); }
	/// <summary>
	/// A string is its big5 bytes followed by a single 0 terminator.
	/// </summary>
	public Wire S(string s) { m_B.AddRange(Big5.GetBytes(s)); m_B.Add(0); return this; }
	public Wire Raw(byte[] b) { m_B.AddRange(b); return this; }
	// Mixed items: int, string, or a nested Wire that is already an array/mapping (with its type byte).
	public Wire Items(params object[] items)
	{
		// An array body is a word count followed by that many typed items.
		W(items.Length);
		foreach (object o in items)
			Item(o);
		return this;
	}
	public Wire Pairs(params object[] kv)
	{
		// A mapping body counts pairs, so six items give a count of 3, and the keys and values are
		// then written alternately as typed items.
		W(kv.Length / 2);
		foreach (object o in kv)
			Item(o);
		return this;
	}
	void Item(object o)
	{
		// An int becomes its type byte plus four bytes, and a string becomes its type byte plus a
		// terminated string. Anything else is cast to Wire and copied as it is, so it must already
		// begin with its own type byte, as Array and Mapping output does. Any other object fails
		// the cast.
		if (o is int) B(DefineType.MIXED_TYPE_INT).L((int)o);
		else if (o is string) B(DefineType.MIXED_TYPE_STRING).S((string)o);
		else Raw(((Wire)o).ToArray());
	}
	public static Wire Array(params object[] items) { return new Wire().B(DefineType.MIXED_TYPE_ARRAY).Items(items); }
	public static Wire Mapping(params object[] kv) { return new Wire().B(DefineType.MIXED_TYPE_MAPPING).Pairs(kv); }
	public byte[] ToArray() { return m_B.ToArray(); }
	/// <summary>
	/// The header is the total length (payload + 6), the word 1, then the fid. A two-byte payload
	/// sent with fid 8193 gives 00 08 00 01 20 01.
	/// </summary>
	public byte[] Frame(int fid) { byte[] p = ToArray(); return new Wire().W(p.Length + 6).W(1).W(fid).Raw(p).ToArray(); }
}

class Client : NetPacketClient
{
	public Client() : base(0) {}
}

class Server : NetPacketServer
{
	public List<byte[]> Sent = new List<byte[]>();
	public Server() : base(4200, null) {}
	/// <summary>
	/// Copies exactly n bytes from the buffer, so each captured entry is one frame of its real
	/// length.
	/// </summary>
	public Server(List<byte[]> sent) : base(4200, (Action<byte[], int>)((b, n) => { byte[] c = new byte[n]; System.Array.Copy(b, c, n); sent.Add(c); })) {}
}

[Collection("Game")]
public class FieldRoundTripTests
{
	// Sends the server packet's fields and reads them into the client packet's fields.
	static void RoundTrip(Action<Array> server, Action<Array> client)
	{
		// Fields the server lambda adds to args are what SendToServer encodes, in the order they
		// were added.
		List<byte[]> sent = new List<byte[]>();
		Server s = new Server(sent);
		server(s.args);
		// With SetFirstSend(true) the frame goes out without the version tag, which the length
		// check below confirms: the header length equals the whole frame.
		s.SetFirstSend(true);
		s.SendToServer();
		byte[] frame = sent[0];
		Assert.Equal(frame.Length, (frame[0] << 8) | frame[1]);
		Client c = new Client();
		client(c.args);
		// The client starts reading after the six-byte header, and the count it returns must equal
		// the payload size, so neither side read or wrote any extra bytes.
		Assert.Equal(frame.Length - 6, c.WriteToStructP1(frame, 6));
	}

	[Fact] public void Long() { DATA_LONG r = null; RoundTrip(a => new DATA_LONG(a).Value = -123456789, a => r = new DATA_LONG(a)); Assert.Equal(-123456789, r.Value); }
	[Fact] public void Short() { DATA_SHORT r = null; RoundTrip(a => new DATA_SHORT(a).Value = -1234, a => r = new DATA_SHORT(a)); Assert.Equal(-1234, r.Value); }
	[Fact] public void Byte() { DATA_BYTE r = null; RoundTrip(a => new DATA_BYTE(a).Value = 250, a => r = new DATA_BYTE(a)); Assert.Equal(250, r.Value); }
	[Fact] public void StringInBig5() { DATA_STRING r = null; RoundTrip(a => new DATA_STRING(a).Value = "亞瑟 A", a => r = new DATA_STRING(a)); Assert.Equal("亞瑟 A", r.Value); }
	[Fact] public void LongArray() { DATA_LONG_ARRAY r = null; RoundTrip(a => new DATA_LONG_ARRAY(a).Value = new[] { 1, -2, 70000 }, a => r = new DATA_LONG_ARRAY(a)); Assert.Equal(new[] { 1, -2, 70000 }, r.Value); }
	[Fact] public void ShortArray() { DATA_SHORT_ARRAY r = null; RoundTrip(a => new DATA_SHORT_ARRAY(a).Value = new short[] { 3, -4 }, a => r = new DATA_SHORT_ARRAY(a)); Assert.Equal(new short[] { 3, -4 }, r.Value); }
	[Fact] public void ByteArray() { DATA_BYTE_ARRAY r = null; RoundTrip(a => new DATA_BYTE_ARRAY(a).Value = new byte[] { 0, 255 }, a => r = new DATA_BYTE_ARRAY(a)); Assert.Equal(new byte[] { 0, 255 }, r.Value); }
	[Fact] public void Binary() { DATA_BINARY r = null; RoundTrip(a => new DATA_BINARY(a).Value = new byte[] { 9 }, a => r = new DATA_BINARY(a)); Assert.Equal(new byte[] { 9 }, r.Value); }
	[Fact] public void NullBufferIsEmpty() { DATA_BUFFER r = null; RoundTrip(a => new DATA_BUFFER(a).Value = null, a => r = new DATA_BUFFER(a)); Assert.Null(r.Value); }

	[Fact]
	public void FieldsKeepTheirOrder()
	{
		DATA_STRING s = null; DATA_SHORT w = null; DATA_LONG l = null;
		RoundTrip(a => { new DATA_STRING(a).Value = "x"; new DATA_SHORT(a).Value = 2; new DATA_LONG(a).Value = 3; },
			a => { s = new DATA_STRING(a); w = new DATA_SHORT(a); l = new DATA_LONG(a); });
		// The client must declare its fields in the same order the server wrote them, because
		// fields carry no names on the wire.
		Assert.Equal(("x", (short)2, 3), (s.Value, w.Value, l.Value));
	}

	[Fact]
	public void FirstSendCarriesTheVersionTag()
	{
		List<byte[]> sent = new List<byte[]>();
		Server s = new Server(sent);
		new DATA_SHORT(s.args).Value = 7;
		// With false, the first send carries the version tag and the later ones do not.
		s.SetFirstSend(false);
		s.SendToServer();
		s.SendToServer();
		byte[] b = sent[0];
		// ResolveVersionTagPacket strips the tag in place and returns what is left. That is 8
		// bytes: length 8, the word 1, fid 0x1068 (4200, the port-like value given to the base
		// constructor), then the short 7.
		Assert.Equal(8, Encrypt.ResolveVersionTagPacket(b, b.Length, new int[1]));
		Assert.Equal(new byte[] { 0, 8, 0, 1, 0x10, 0x68, 0, 7 }, b[..8]);
		// The second send is only the eight-byte frame, because the tag is sent once.
		Assert.Equal(8, sent[1].Length);
	}
}

[Collection("Game")]
public class CipherTests
{
	/// <summary>
	/// Seeding with n gives the same bytes on every run.
	/// </summary>
	static byte[] Data(int n) { byte[] b = new byte[n]; new System.Random(n).NextBytes(b); return b; }

	[Fact]
	public void DecodeUndoesEncodeAcrossChunks()
	{
		byte[] a = Data(300), b = Data(77);
		byte[] ea = new byte[a.Length], eb = new byte[b.Length], da = new byte[a.Length], db = new byte[b.Length];
		// The one-byte arrays and len carry cipher state from one call to the next. Encoder and
		// decoder each keep their own, and the last argument is 1 only for the first chunk.
		byte[] ek = new byte[1], dk = new byte[1];
		int[] len = { 0 };
		Encrypt.encode_do_encode(a, a.Length, ea, len, ek, 1);
		Encrypt.encode_do_encode(b, b.Length, eb, len, ek, 0);
		Encrypt.encode_do_decode(ea, ea.Length, da, len, dk, 1);
		Encrypt.encode_do_decode(eb, eb.Length, db, len, dk, 0);
		Assert.Equal(a, da);
		Assert.Equal(b, db);
	}

	[Fact]
	public void FirstByteGoesPlainAndTheRestIsHidden()
	{
		byte[] a = Data(64), e = new byte[64];
		Encrypt.encode_do_encode(a, a.Length, e, new int[1], new byte[1], 1);
		Assert.Equal(a[0], e[0]);
		Assert.NotEqual(a[1..], e[1..]);
	}

	[Fact]
	public void VersionTagIsStripped()
	{
		byte[] b = new byte[100];
		// The tag is written at the start of b, and its length comes back as head.
		int head = Encrypt.ComposeVersionTagPacket(b);
		Assert.InRange(head, 50, 62);
		b[head] = 42;
		// Given the tag plus three more bytes, only those 3 are left, and they are moved to the
		// front of b.
		Assert.Equal(3, Encrypt.ResolveVersionTagPacket(b, head + 3, new int[1]));
		Assert.Equal(42, b[0]);
	}

	[Fact]
	public void WrongVersionIsRefused()
	{
		byte[] b = new byte[100];
		int head = Encrypt.ComposeVersionTagPacket(b);
		// One changed bit inside the tag is enough to make the resolver return -3.
		b[34] ^= 1;
		Assert.Equal(-3, Encrypt.ResolveVersionTagPacket(b, head, new int[1]));
	}

	[Fact]
	public void ShortVersionTagWaits()
	{
		// Twenty bytes are fewer than any tag, so the resolver gives -1 and does not reject them.
		Assert.Equal(-1, Encrypt.ResolveVersionTagPacket(new byte[20], 20, new int[1]));
	}
}

[Collection("Game")]
public class MixedDataTests
{
	static MudDataMixedArray Read(Wire w)
	{
		Client c = new Client();
		DATA_MIXED_ARRAY d = new DATA_MIXED_ARRAY(c.args);
		DATA_SHORT after = new DATA_SHORT(c.args);
		// A short of 77 follows the mixed data. Reading it back proves the mixed reader stopped
		// exactly at its own end. The top-level data has no type byte and starts with the count.
		byte[] b = w.W(77).ToArray();
		Assert.Equal(b.Length, c.WriteToStructP1(b, 0));
		Assert.Equal(77, after.Value);
		return d.Value;
	}

	[Fact]
	public void ArrayItemsAndTypes()
	{
		MudDataMixedArray a = Read(new Wire().Items(5, "王", Wire.Array(1, 2)));
		Assert.Equal(3, a.GetCount());
		Assert.Equal(5, a.GetItem_INT(0));
		Assert.Equal("王", a.GetItem_STRING(1));
		Assert.Equal(2, a.GetItem_MIXEDARRAY(2).GetItem_INT(1));
		Assert.Equal(new[] { DefineType.MIXED_TYPE_INT, DefineType.MIXED_TYPE_STRING, DefineType.MIXED_TYPE_ARRAY },
			new[] { a.GetItem_Type(0), a.GetItem_Type(1), a.GetItem_Type(2) });
	}

	[Fact]
	public void MissingOrOtherItemsGiveDefaults()
	{
		// A single int item: reading index 0 as another type, or reading an index that does not
		// exist, yields null, "" or 0 and throws nothing.
		MudDataMixedArray a = Read(new Wire().Items(5));
		Assert.Null(a.GetItem_MIXEDARRAY(0));
		Assert.Null(a.GetItem_MIXEDARRAY(9));
		Assert.Equal(0, a.GetItem_INT(9));
		Assert.Equal("", a.GetItem_STRING(0));
	}

	[Fact]
	public void MappingKeysAndValues()
	{
		Client c = new Client();
		DATA_MIXED_MAPPING d = new DATA_MIXED_MAPPING(c.args);
		// Three pairs with mixed key types; the third value is a nested mapping that carries its
		// own type byte.
		byte[] b = new Wire().Pairs("gold", 10, 7, "seven", 8, Wire.Mapping("k", 1)).ToArray();
		Assert.Equal(b.Length, c.WriteToStructP1(b, 0));
		MudDataMixedMapping m = d.Value;
		Assert.Equal(3, m.GetCount());
		// The cast reaches the array accessor, which reads the value of pair 0.
		Assert.Equal(("gold", 10), (m.GetKey_STRING(0), ((MudDataMixedArray)m).GetItem_INT(0)));
		Assert.Equal((7, "seven"), (m.GetKey_INT(1), m.GetItem_STRING(1)));
		Assert.Equal("k", ((MudDataMixedMapping)m.GetItem_MIXEDARRAY(2)).GetKey_STRING(0));
	}

	[Fact]
	public void CutDataIsAnError()
	{
		byte[] b = new Wire().Items(5, "abc").ToArray();
		// Dropping the last three bytes cuts into the string and its terminator, so ExtractData
		// returns a negative count.
		Assert.True(new MudDataMixedArray().ExtractData(b[..^3], 0) < 0);
	}
}

// The login flow through the client's own handlers: server messages go in through MudClient's
// dispatch, and what the client sends is captured from MudServer.SEND_FUNC.
[Collection("Game")]
public class LoginFlowTests : IDisposable
{
	readonly List<byte[]> m_Sent = new List<byte[]>();

	/// <summary>
	/// Each test starts from a fresh session and its own temporary data folder.
	/// </summary>
	public LoginFlowTests()
	{
		GameSession.ClearForNewGame();
		FrameLoop.DataPath = Path.Combine(Path.GetTempPath(), "protocol-tests-" + Guid.NewGuid().ToString("N"));
		// Sockets and downloads stay on loopback (nothing listens on port 1).
		File.WriteAllText(Path.Combine(FrameLoop.DataPath, "config.txt"), "127.0.0.1\n1\n");
		// File downloads point at the same unused loopback port.
		File.WriteAllText(Path.Combine(FrameLoop.DataPath, "LoadPath.txt"), "http://127.0.0.1:1/\n");
		new GameObject("main").AddComponent<main>();
		// Five frames let main finish its start-up before sends are captured. Anything sent during
		// those frames is not recorded.
		Steps(5);
		MudServer.SEND_FUNC = (b, n) => { byte[] c = new byte[n]; System.Array.Copy(b, c, n); m_Sent.Add(c); };
		TcpSocket.MudServerMgr = new MudServerManager();
	}

	public void Dispose()
	{
		// Closes the game socket and resets the frame loop, so the next test starts without them.
		main.g_NetSlave.Close();
		FrameLoop.Reset();
	}

	static void Steps(int n) { for (int i = 0; i < n; i++) FrameLoop.Step(); }

	static void Receive(int fid, Wire w)
	{
		byte[] f = w.Frame(fid);
		// Parsing only queues the commands, and DoNetCommandList then runs their handlers.
		TcpSocket.MudClientMgr.PacketBufferToFunctionList(f, f.Length);
		TcpSocket.MudClientMgr.DoNetCommandList();
	}

	// The fields of the last packet sent with this fid (after any version tag).
	DATA_BASE[] Sent(int fid, params Func<Array, DATA_BASE>[] fields)
	{
		// Searches from the newest send, so a repeated fid yields its latest packet.
		for (int i = m_Sent.Count - 1; i >= 0; i--) {
			// A clone is needed because stripping the tag rewrites the bytes in place.
			byte[] b = (byte[])m_Sent[i].Clone();
			// If the header length equals the buffer size, the packet has no tag. Otherwise the
			// tag is removed and its result is the frame length.
			int n = ((b[0] << 8) | b[1]) == b.Length ? b.Length : Encrypt.ResolveVersionTagPacket(b, b.Length, new int[1]);
			if (((b[4] << 8) | b[5]) != fid)
				continue;
			Client c = new Client();
			DATA_BASE[] r = System.Array.ConvertAll(fields, f => f(c.args));
			Assert.Equal(n - 6, c.WriteToStructP1(b, 6));
			return r;
		}
		throw new Xunit.Sdk.XunitException("nothing sent with fid " + fid);
	}

	static string Str(DATA_BASE d) { return ((DATA_STRING)d).Value; }
	static T Form<T>() where T : cGUIForm { return (T)main.g_DesktopGame.GetForm(typeof(T)); }
	static readonly Func<Array, DATA_BASE> S = a => new DATA_STRING(a), W = a => new DATA_SHORT(a);

	void ShowCharacters()
	{
		// A one-entry world list, whose fields are newline-separated, then a one-character list,
		// whose fields are #-separated and name the world s1.
		Receive(8196, new Wire().W(1).S("s1\nServer 1\nS1\n1").S(""));
		Receive(8199, new Wire().W(1).S("1#0#Arthur#5#s1#0"));
	}

	[Fact]
	public void VersionIsAnsweredWithATaggedVersion()
	{
		Receive(8193, new Wire().W(0));
		Sent(4096, W, W, W, W, S, S, S, S, S, S);
		// The first captured send is the tagged one, because only the first send carries the tag.
		Assert.True(Encrypt.ResolveVersionTagPacket((byte[])m_Sent[0].Clone(), m_Sent[0].Length, new int[1]) > 0);
		Assert.False(main.is_master_debug);
	}

	[Fact]
	public void LoginSendsAccountAndPassword()
	{
		Form<cFormLogin>().edit[0].SetText("demo");
		Form<cFormLogin>().edit[1].SetText("demo1234");
		Receive(8194, new Wire().L(1));
		DATA_BASE[] f = Sent(4097, S, S, W);
		Assert.Equal(("demo", "demo1234", (short)0), (Str(f[0]), Str(f[1]), ((DATA_SHORT)f[2]).Value));
	}

	[Fact]
	public void WrongPasswordShowsTheLoginError()
	{
		Receive(8192, new Wire().W(2));
		cFormMultiUse m = Form<cFormMultiUse>();
		Assert.True(m.IsVisible());
		// The message box's callback shows which handler it reports to.
		Assert.Equal(nameof(cFormLogin.LoginError), m.m_OnSelected.Method.Name);
	}

	[Fact]
	public void RealAccountGoesToTheGameSocket()
	{
		Receive(8204, new Wire().S("demo"));
		Assert.Equal("demo", main.g_NetSlave.m_RealAccount);
	}

	[Fact]
	public void WorldAndCharacterListsFillSelectHero()
	{
		ShowCharacters();
		cFormSelectHero f = Form<cFormSelectHero>();
		Assert.True(f.IsVisible());
		Assert.Equal(1, f.m_ServerList.length);
		Assert.Equal("Arthur", ((CharData)f.m_CharList[0]).m_Name);
		Assert.Equal("s1", ((CharData)f.m_CharList[0]).m_ServerName);
		Sent(4108, S, S);
	}

	[Fact]
	public void PlayEntersTheCharacterOfTheServerShown()
	{
		Receive(8196, new Wire().W(2).S("s1\nServer 1\nS1\n1\ns2\nServer 2\nS2\n1").S(""));
		Receive(8199, new Wire().W(2).S("1#0#Arthur#5#s1#0\n2#1#Cid#5#s2#0"));
		cFormSelectHero f = Form<cFormSelectHero>();
		// Cid picked on Server 2, then Server 1 shown (its slot not ticked) and 進入遊戲.
		f.OnBtnServerClick((cGUIBase)f.m_SP.m_ChildList[1]);
		f.OnBtnSelectClick(f.btnSelect[0]);
		f.OnBtnServerClick((cGUIBase)f.m_SP.m_ChildList[0]);
		f.OnBtnPlayClick(f.btnPlay);
		// The world shown on screen, not the one where Cid was picked, is the one sent.
		DATA_BASE[] sent = Sent(4104, S, S);
		Assert.Equal(("s1", "Arthur"), (Str(sent[0]), Str(sent[1])));
	}

	[Fact]
	public void RandomNameFillsTheNameAndABannedWordIsRefused()
	{
		ShowCharacters();
		cFormCreateHero c = Form<cFormCreateHero>();
		c.Show();
		Steps(2);
		Assert.NotEqual("", c.randname.GetString());   // 隨機名稱 loops until a name passes
		c.OnButtonRandomName(null);
		string name = c.edit.GetText();
		Assert.Equal(3, name.Length);
		// 系統 is banned (BadWord.txt): the client refuses it and asks the server nothing.
		c.edit.SetText("系統" + name);
		c.OnButtonNextClick(c.button_next[0]);
		Assert.True(Form<cFormMultiUse>().IsVisible());
		Assert.DoesNotContain(m_Sent, b => ((b[4] << 8) | b[5]) == 4101);
		c.edit.SetText(name);
		c.OnButtonNextClick(c.button_next[0]);
		Assert.Equal(name, Str(Sent(4101, S, S)[1]));
	}

	[Fact]
	public void FreeNameCreatesTheHero()
	{
		cFormCreateHero c = Form<cFormCreateHero>();
		c.ServerName = "s1";
		c.HeroName = "Bob";
		// Both shorts are 0 here. With the first set to 1 the client sends fid 4104 instead, and
		// with 2 it hides the character list.
		Receive(8200, new Wire().S("Bob").W(0).W(0));
		DATA_BASE[] f = Sent(4102, S, S, W, S);
		Assert.Equal(("s1", "Bob", "10101004"), (Str(f[0]), Str(f[1]), Str(f[3])));
	}

	[Fact]
	public void TakenNameShowsTheError()
	{
		Receive(8200, new Wire().S("Arthur").W(0).W(11));
		Assert.True(Form<cFormMultiUse>().IsVisible());
		Assert.DoesNotContain(m_Sent, b => ((b[4] << 8) | b[5]) == 4102);
	}

	[Fact]
	public void CreatedHeroEntersTheGame()
	{
		ShowCharacters();
		cFormCreateHero c = Form<cFormCreateHero>();
		c.ServerName = "s1";
		c.HeroName = "Bob";
		Receive(8200, new Wire().S("Bob").W(1).W(0));
		DATA_BASE[] f = Sent(4104, S, S);
		Assert.Equal(("s1", "Bob"), (Str(f[0]), Str(f[1])));
	}

	[Fact]
	public void DeleteSendsTheCharacterAndHidesTheList()
	{
		ShowCharacters();
		cFormSelectHero f = Form<cFormSelectHero>();
		f.m_SelCharData = (CharData)f.m_CharList[0];
		f.AfterDeleteClick(0);
		Assert.Equal("Arthur", Str(Sent(4103, S, S)[1]));
		Receive(8200, new Wire().S("Arthur").W(2).W(0));
		Assert.False(f.IsVisible());
	}

	[Fact]
	public void TicketConnectsAndLogsInToTheGameServer()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		// Sends go through the real socket, so the listener receives the actual encrypted bytes.
		MudServer.SEND_FUNC = main.g_NetSlave.OnSend;
		TcpSocket.MudServerMgr = new MudServerManager();
		main.g_NetSlave.m_RealAccount = "demo";
		// The second string is the host and port joined by "#".
		Receive(8197, new Wire().S("T1").S("127.0.0.1#" + ((IPEndPoint)l.LocalEndpoint).Port));
		using TcpClient c = l.AcceptTcpClient();
		byte[] b = new byte[4096];
		int n;
		// Polls for up to 100 frames, 10 ms apart, until the client's bytes arrive.
		for (int i = 0; i < 100 && c.Available == 0; i++) { Steps(1); System.Threading.Thread.Sleep(10); }
		n = c.GetStream().Read(b, 0, b.Length);
		byte[] d = new byte[n];
		// The bytes are decoded as a first chunk, then the tag is stripped, leaving a frame that
		// starts with its header.
		Encrypt.encode_do_decode(b, n, d, new int[1], new byte[1], 1);
		n = Encrypt.ResolveVersionTagPacket(d, n, new int[1]);
		Assert.Equal(4352, (d[4] << 8) | d[5]);
		Client p = new Client();
		DATA_STRING acc = new DATA_STRING(p.args), ticket = new DATA_STRING(p.args);
		p.WriteToStructP1(d, 6);
		Assert.Equal(("demo", "T1"), (acc.Value, ticket.Value));
		l.Stop();
	}

	[Fact]
	public void CharScoreFillsThePlayer()
	{
		// Every field defaults to the int 0, so only the indices the assertions need are filled
		// in.
		object[] items = new object[46];
		for (int i = 0; i < items.Length; i++)
			items[i] = 0;
		items[0] = "G1"; items[1] = "demo"; items[2] = "Arthur"; items[6] = 5000; items[22] = "";
		items[5] = Wire.Array(1, 2, 3, 4, 5, 6);
		items[13] = 0x010101; // raid progress: chapter 1, section 1, mob 1
		Receive(6, new Wire().Items(items));
		Assert.Equal(("Arthur", 5000, 6), (main.g_PlayerProp.PlayerName, main.g_PlayerProp.iResGold, main.g_PlayerProp.iFreeToken05));
	}

	[Fact]
	public void NewMapEntersTheCity()
	{
		// Two longs and two shorts, in which the area id comes first.
		Receive(3, new Wire().L(11805001).L(11805001).W(0).W(0));
		Assert.True(main.g_PlayerProp.m_bInCityMap);
		Assert.Equal(11805001, main.g_PlayerProp.iAreaID);
	}

	[Fact]
	public void SignalFiveHidesSelectHero()
	{
		ShowCharacters();
		Receive(12, new Wire().W(5));
		Assert.False(Form<cFormSelectHero>().IsVisible());
	}
}
