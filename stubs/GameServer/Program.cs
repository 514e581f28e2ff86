// Stand-in for the game's servers (login server, game server, HTTP file server and account registration), on 127.0.0.1 only.
// Speaks the client's wire format with its own small codec: the autokey cipher and version tag
// (client: Encrypt), frames of int16 length/type/fid (MudClient, NetPacketServer), big-endian fields
// and NUL-ended big5 strings (NetPacketClient), and the mixed array/mapping layout of
// src/MudDataMixedArray.cs. Accounts, characters and replies come from DATADIR/server.txt.
// usage: GameServer PORT [DATADIR]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

class Program
{
	static void Main(string[] args)
	{
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		int port = int.Parse(args[0]);
		string dir = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
		Data data = Data.Load(Path.Combine(dir, "server.txt"), port);
		Listen(port, c => new LoginSession(c, data).Run(), "login");
		Listen(data.GamePort, c => new GameSession(c, data).Run(), "game");
		ServeFiles(Path.GetFullPath(Path.Combine(dir, data.Files)), data.HttpPort, data);
		// Each line on standard input is one message (server.txt syntax) sent to the last game client now.
		for (string line; (line = Console.ReadLine()) != null; )
			if (line.Trim().Length > 0 && GameSession.Last != null)
				try { GameSession.Last.SendLine(line.Trim()); }
				catch (Exception e) { Console.WriteLine("stdin: " + e.Message + ": " + line); }
		Thread.Sleep(Timeout.Infinite);
	}

	static void Listen(int port, Action<TcpClient> run, string name)
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, port);
		l.Start();
		Console.WriteLine(name + " server on 127.0.0.1:" + port);
		new Thread(() => {
			while (true) {
				TcpClient c = l.AcceptTcpClient();
				new Thread(() => { try { run(c); } catch (Exception e) { Console.WriteLine(name + ": " + e.Message); } c.Close(); }) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
	}

	static void ServeFiles(string root, int port, Data data)
	{
		HttpListener h = new HttpListener();
		h.Prefixes.Add("http://127.0.0.1:" + port + "/");
		h.Start();
		Console.WriteLine("file server on http://127.0.0.1:" + port + "/ from " + root);
		new Thread(() => {
			while (true) {
				HttpListenerContext ctx = h.GetContext();
				string path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/')));
				string acc = ctx.Request.QueryString["gameacc"];
				if (ctx.Request.Url.AbsolutePath.StartsWith("/game/register_bass") && acc != null) {
					// cFormAccount's registration: the account is kept with its MD5-crypt password for the login server.
					byte[] b;
					lock (data) b = Encoding.ASCII.GetBytes(data.Accounts.TryAdd(acc, ctx.Request.QueryString["password"]) ? "ok" : "fail:-1");
					ctx.Response.OutputStream.Write(b, 0, b.Length);
				}
				else if (path.StartsWith(root) && File.Exists(path)) {
					byte[] b = File.ReadAllBytes(path);
					ctx.Response.ContentLength64 = b.Length;
					ctx.Response.OutputStream.Write(b, 0, b.Length);
				}
				else
					ctx.Response.StatusCode = 404;
				ctx.Response.Close();
			}
		}) { IsBackground = true }.Start();
	}
}

// The plain data file: see data/server.txt for the format.
class Data
{
	public int GamePort, HttpPort, Env;
	public string Files = "files";
	public Dictionary<string, int> Ids = new Dictionary<string, int>();
	public Dictionary<string, int> Codes = new Dictionary<string, int>();
	public Dictionary<string, string> Accounts = new Dictionary<string, string>();
	public List<string[]> Chars = new List<string[]>(); // account, server, name, level
	public List<string> Servers = new List<string>();   // "en|display|alias|status"
	public List<string> Banned = new List<string>();
	public Dictionary<string, List<string>> Sections = new Dictionary<string, List<string>>();
	public Dictionary<string, string[]> Tickets = new Dictionary<string, string[]>(); // ticket -> account, server, name
	public Dictionary<int, int> CDRates = new Dictionary<int, int>(); // CT_CoolDown type (0: any other) -> seconds a gold

	public static Data Load(string file, int port)
	{
		Data d = new Data { HttpPort = port + 1, GamePort = port + 2 };
		List<string> section = null;
		foreach (string raw in File.ReadAllLines(file)) {
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			if (line.StartsWith("[")) {
				if (!d.Sections.TryGetValue(line.Trim('[', ']').Trim(), out section))
					d.Sections[line.Trim('[', ']').Trim()] = section = new List<string>();
				continue;
			}
			if (section != null && (char.IsUpper(line[0]) || "+-?!".IndexOf(line[0]) >= 0)) {
				section.Add(line);
				continue;
			}
			string[] w = line.Split(new[] { ' ' }, 2);
			string v = w.Length > 1 ? w[1].Trim() : "";
			string[] p = v.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (w[0]) {
			case "gameport": d.GamePort = int.Parse(v); break;
			case "httpport": d.HttpPort = int.Parse(v); break;
			case "files": d.Files = v; break;
			case "env": d.Env = int.Parse(v); break;
			case "id": d.Ids[p[0]] = int.Parse(p[1]); break;
			case "code": d.Codes[p[0]] = int.Parse(p[1]); break;
			case "account": d.Accounts[p[0]] = p[1]; break;
			case "char": d.Chars.Add(p); break;
			case "server": d.Servers.Add(v); break;
			case "banned": d.Banned.Add(v); break;
			case "cdrate": d.CDRates[p.Length > 1 ? int.Parse(p[0]) : 0] = int.Parse(p[p.Length - 1]); break;
			default: throw new Exception("server.txt: unknown line: " + line);
			}
		}
		return d;
	}

	public List<string[]> CharsOf(string account)
	{
		return Chars.FindAll(c => c[0] == account);
	}
}

// One connection: cipher both ways, version tag on the first packet each way, frames.
class Conn
{
	NetworkStream m_Stream;
	bool m_EncStarted, m_DecStarted, m_TagSent, m_TagRead;
	byte m_EncKey, m_DecKey;
	List<byte> m_In = new List<byte>();
	public string Name;

	public Conn(TcpClient c, string name)
	{
		m_Stream = c.GetStream();
		Name = name;
	}

	static bool Xor(byte k) { return (k & (1 << (k % 8))) != 0; }
	static bool Add(byte k) { return (k & (1 << (k % 4))) != 0; }

	// Encrypt.ev: the first byte of a connection goes plain and seeds the key; each output byte is the next key.
	byte[] Encode(byte[] b)
	{
		byte[] o = new byte[b.Length];
		for (int i = 0; i < b.Length; i++) {
			if (!m_EncStarted) { o[i] = b[i]; m_EncStarted = true; }
			else o[i] = Xor(m_EncKey) ? (byte)(b[i] ^ m_EncKey) : Add(m_EncKey) ? (byte)(b[i] + m_EncKey) : (byte)(b[i] - m_EncKey);
			m_EncKey = o[i];
		}
		return o;
	}

	void Decode(byte[] b, int n)
	{
		for (int i = 0; i < n; i++) {
			byte e = b[i];
			if (!m_DecStarted) { m_In.Add(e); m_DecStarted = true; }
			else m_In.Add(Xor(m_DecKey) ? (byte)(e ^ m_DecKey) : Add(m_DecKey) ? (byte)(e - m_DecKey) : (byte)(e + m_DecKey));
			m_DecKey = e;
		}
	}

	// Encrypt.ComposeVersionTagPacket: 32 random bytes, int16 size (8 + padding), 0x1200, 0x00030000, padding.
	static byte[] VersionTag()
	{
		Random r = new Random();
		int pad = r.Next(10, 23);
		Pack p = new Pack();
		byte[] head = new byte[32];
		r.NextBytes(head);
		p.Bytes(head).W(8 + pad).W(0x1200).L(0x00030000);
		byte[] tail = new byte[pad];
		r.NextBytes(tail);
		return p.Bytes(tail).ToArray();
	}

	// Sends the frames in one write (the client must see the whole version tag in its first read).
	public void Send(List<byte[]> frames)
	{
		List<byte> all = new List<byte>();
		if (!m_TagSent) { all.AddRange(VersionTag()); m_TagSent = true; }
		foreach (byte[] f in frames)
			all.AddRange(f);
		byte[] e = Encode(all.ToArray());
		m_Stream.Write(e, 0, e.Length);
	}

	// Next client frame: fid and payload, or null when the connection ends.
	public Tuple<int, byte[]> Read()
	{
		byte[] buf = new byte[16384];
		while (true) {
			if (!m_TagRead && m_In.Count >= 34) {
				int size = (m_In[32] << 8) | m_In[33];
				if (m_In.Count >= 32 + size) {
					int ver = (m_In[34] << 8) | m_In[35];
					if (ver != 0x1200)
						throw new Exception("bad version tag " + ver);
					m_In.RemoveRange(0, 32 + size);
					m_TagRead = true;
				}
			}
			if (m_TagRead && m_In.Count >= 6) {
				int len = (m_In[0] << 8) | m_In[1];
				if (m_In.Count >= len) {
					int fid = (m_In[4] << 8) | m_In[5];
					byte[] payload = m_In.GetRange(6, len - 6).ToArray();
					m_In.RemoveRange(0, len);
					return Tuple.Create(fid, payload);
				}
			}
			int n = m_Stream.Read(buf, 0, buf.Length);
			if (n <= 0)
				return null;
			Decode(buf, n);
		}
	}
}

// Writes fields as the client's NetPacketClient reads them.
class Pack
{
	List<byte> m_Bytes = new List<byte>();
	static Encoding Big5 = Encoding.GetEncoding("big5");

	public Pack Bytes(byte[] b) { m_Bytes.AddRange(b); return this; }
	public Pack B(int v) { m_Bytes.Add((byte)v); return this; }
	public Pack W(int v) { m_Bytes.Add((byte)(v >> 8)); m_Bytes.Add((byte)v); return this; }
	public Pack L(int v) { W(v >> 16); return W(v); }
	public Pack S(string s) { m_Bytes.AddRange(Big5.GetBytes(s)); m_Bytes.Add(0); return this; }
	public byte[] ToArray() { return m_Bytes.ToArray(); }

	// A frame as MudClient.ResolvePacket reads it: int16 length (with the 6 header bytes), type 1, fid.
	public static byte[] Frame(int fid, byte[] payload)
	{
		return new Pack().W(payload.Length + 6).W(1).W(fid).Bytes(payload).ToArray();
	}

	// Frames as one packet of type 4, whose messages MudClient.DoNetCommandList reads in one frame: the first
	// frame's header and fields, then each further message as its fid and fields.
	public static List<byte[]> Together(List<byte[]> frames)
	{
		if (frames.Count < 2)
			return frames;
		List<byte> all = new List<byte>(frames[0]);
		for (int i = 1; i < frames.Count; i++)
			all.AddRange(frames[i][4..]);
		all[0] = (byte)(all.Count >> 8); all[1] = (byte)all.Count; all[3] = 4;
		return new List<byte[]> { all.ToArray() };
	}
}

// Reads fields of the client's packets (NetPacketServer's encodings).
class Unpack
{
	byte[] m_Bytes;
	int m_Pos;
	static Encoding Big5 = Encoding.GetEncoding("big5");

	public Unpack(byte[] b) { m_Bytes = b; }
	public int B() { return m_Bytes[m_Pos++]; }
	public int W() { int v = (short)((m_Bytes[m_Pos] << 8) | m_Bytes[m_Pos + 1]); m_Pos += 2; return v; }
	public int L() { int v = (W() << 16) | (W() & 0xffff); return v; }
	public string S()
	{
		int end = Array.IndexOf(m_Bytes, (byte)0, m_Pos);
		string s = Big5.GetString(m_Bytes, m_Pos, end - m_Pos);
		m_Pos = end + 1;
		return s;
	}
}

// Parses one message line of server.txt into a frame: NAME then fields, each written in order:
//   b:N byte, w:N short, l:N long, "text" string, la:N,N long array, wa:N,N short array,
//   ba:N,N byte array/buffer (ba: alone is count 0), [ ... ] mixed array, { key value ... } mixed
//   mapping; inside mixed data an item is an integer, "text", [ ... ] or { ... }.
class MsgParser
{
	string m_Line;
	int m_Pos;

	public static byte[] Parse(string line, Data data)
	{
		MsgParser m = new MsgParser { m_Line = line };
		string name = m.Word();
		int fid;
		if (!data.Ids.TryGetValue(name, out fid) && !int.TryParse(name, out fid))
			throw new Exception("server.txt: unknown message " + name);
		Pack p = new Pack();
		while (m.Skip())
			m.Field(p);
		return Pack.Frame(fid, p.ToArray());
	}

	bool Skip()
	{
		while (m_Pos < m_Line.Length && char.IsWhiteSpace(m_Line[m_Pos]))
			m_Pos++;
		return m_Pos < m_Line.Length;
	}

	string Word()
	{
		Skip();
		int st = m_Pos;
		while (m_Pos < m_Line.Length && !char.IsWhiteSpace(m_Line[m_Pos]) && "[]{}\"".IndexOf(m_Line[m_Pos]) < 0)
			m_Pos++;
		return m_Line.Substring(st, m_Pos - st);
	}

	string Quoted()
	{
		int end = m_Line.IndexOf('"', m_Pos + 1);
		string s = m_Line.Substring(m_Pos + 1, end - m_Pos - 1);
		m_Pos = end + 1;
		return s;
	}

	void Field(Pack p)
	{
		char c = m_Line[m_Pos];
		if (c == '"') { p.S(Quoted()); return; }
		if (c == '[' || c == '{') { Mixed(p); return; }
		string w = Word();
		int colon = w.IndexOf(':');
		string kind = w.Substring(0, colon), v = w.Substring(colon + 1);
		string[] items = v.Split(',', StringSplitOptions.RemoveEmptyEntries);
		switch (kind) {
		case "b": p.B(int.Parse(v)); break;
		case "w": p.W(int.Parse(v)); break;
		case "l": p.L(int.Parse(v)); break;
		case "la": p.W(items.Length); foreach (string i in items) p.L(int.Parse(i)); break;
		case "wa": p.W(items.Length); foreach (string i in items) p.W(int.Parse(i)); break;
		case "ba": p.W(items.Length); foreach (string i in items) p.B(int.Parse(i)); break;
		default: throw new Exception("server.txt: unknown field " + w);
		}
	}

	// Mixed layout (src/MudDataMixedArray.cs): int16 count, then items of a type byte
	// (1 int, 2 string, 3 array, 4 mapping) and a value; a mapping has count key/value pairs.
	void Mixed(Pack p)
	{
		bool map = m_Line[m_Pos] == '{';
		char close = map ? '}' : ']';
		m_Pos++;
		Pack body = new Pack();
		int n = 0;
		while (Skip() && m_Line[m_Pos] != close) {
			Item(body);
			n++;
		}
		m_Pos++;
		p.W(map ? n / 2 : n).Bytes(body.ToArray());
	}

	void Item(Pack p)
	{
		char c = m_Line[m_Pos];
		if (c == '"') p.B(2).S(Quoted());
		else if (c == '[') { p.B(3); Mixed(p); }
		else if (c == '{') { p.B(4); Mixed(p); }
		else p.B(1).L(int.Parse(Word()));
	}
}

// The login server: version, login, world and character lists, check name, create, delete, play.
class LoginSession
{
	Conn m_Conn;
	Data m_Data;
	string m_Account;

	public LoginSession(TcpClient c, Data d) { m_Conn = new Conn(c, "login"); m_Data = d; }

	void Send(params string[] lines)
	{
		List<byte[]> f = new List<byte[]>();
		foreach (string l in lines)
			f.Add(MsgParser.Parse(l, m_Data));
		m_Conn.Send(f);
	}

	int Code(string key) { return m_Data.Codes.TryGetValue(key, out int v) ? v : 1; }

	string CharList()
	{
		List<string[]> cs = m_Data.CharsOf(m_Account);
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < cs.Count; i++)
			sb.Append((i > 0 ? "\n" : "") + (i + 1) + "#" + i + "#" + cs[i][2] + "#" + cs[i][3] + "#" + cs[i][1] + "#0");
		return "MT_CList w:" + cs.Count + " \"" + sb + "\"";
	}

	public void Run()
	{
		Send("MT_CVersion w:" + m_Data.Env);
		Tuple<int, byte[]> f;
		while ((f = m_Conn.Read()) != null) {
			Unpack u = new Unpack(f.Item2);
			lock (m_Data) {
				switch (f.Item1) {
				case 4096: // MT_LVersion
					Send("MT_CLogin l:1");
					break;
				case 4097: case 4110: { // MT_LLogin: account, password, type (MT_LLogin2: uid, sign, type, timestamp)
					string acc = u.S(), pw = u.S();
					int type = u.W();
					Console.WriteLine("login: " + acc);
					// A platform's ticket login (type 10: "UID#1#CHANNEL" and the ticket; 100-121: the UID; 120:
					// UID, ticket, timestamp): the platform signed the user in, so its user id is the account,
					// taken as it comes (the stand-in can't ask the platform about the ticket).
					if (type != 0)
						acc = acc.Split('#')[0];
					else if (!m_Data.Accounts.ContainsKey(acc))
						m_Data.Accounts[acc] = pw; // a new account is made on first login
					if (type == 0 && m_Data.Accounts[acc] != pw && m_Data.Accounts[acc] != PasswordSharp.CryptUtils.Crypt(pw, m_Data.Accounts[acc])) {
						Send("MT_CConnect w:" + Code("wrong_password"));
						break;
					}
					m_Account = acc;
					string servers = string.Join("\n", m_Data.Servers.ConvertAll(s => s.Replace('|', '\n')));
					Send("MT_CRealAcc \"" + acc + "\"", "MT_CWorldList w:" + m_Data.Servers.Count + " \"" + servers + "\" \"\"", CharList());
					break;
				}
				case 4101: { // MT_LCheckName: server, name
					u.S();
					string name = u.S().Trim();
					int ret = name.Length == 0 ? Code("name_empty")
						: m_Data.Chars.Exists(c => c[2] == name) ? Code("name_taken")
						: m_Data.Banned.Exists(b => name.Contains(b)) ? Code("name_banned") : 0;
					Send("MT_CRoleRet \"" + name + "\" w:0 w:" + ret);
					break;
				}
				case 4102: { // MT_LNewChar: server, name, pos, hero
					string server = u.S(), name = u.S().Trim();
					bool ok = name.Length > 0 && !m_Data.Chars.Exists(c => c[2] == name);
					if (ok)
						m_Data.Chars.Add(new[] { m_Account, server, name, "1" });
					Send("MT_CRoleRet \"" + name + "\" w:1 w:" + (ok ? 0 : Code("name_taken")));
					break;
				}
				case 4103: { // MT_LDelChar: server, name
					u.S();
					string name = u.S();
					int n = m_Data.Chars.RemoveAll(c => c[0] == m_Account && c[2] == name);
					Send("MT_CRoleRet \"" + name + "\" w:2 w:" + (n > 0 ? 0 : 2), CharList());
					break;
				}
				case 4104: { // MT_LMud: server, name
					string server = u.S(), name = u.S();
					string ticket = Guid.NewGuid().ToString("N");
					m_Data.Tickets[ticket] = new[] { m_Account, server, name };
					Send("MT_CTicket \"" + ticket + "\" \"127.0.0.1#" + m_Data.GamePort + "\"");
					break;
				}
				default:
					Console.WriteLine("login: ignored fid " + f.Item1);
					break;
				}
			}
		}
	}
}

// The game server: ticket login, then the [enter] messages; ST_Input commands get their [cmd PREFIX] replies.
class GameSession
{
	Conn m_Conn;
	Data m_Data;
	string[] m_Who;
	HashSet<string> m_Flags = new HashSet<string>();   // the player's states that sections set (+NAME) and clear (-NAME)

	public static GameSession Last;

	public GameSession(TcpClient c, Data d) { m_Conn = new Conn(c, "game"); m_Data = d; Last = this; }

	public void SendLine(string line)
	{
		lock (m_Data) { Track(line); m_Conn.Send(new List<byte[]> { MsgParser.Parse(Items(line), m_Data) }); }
	}

	// The gold (CT_CharScore item 6, CT_PropLong 13) and the waits' ends (CT_CoolDown) the client was last sent,
	// for $cdgold: the gold left once the wait of the cooldown type the command names (clean_cd TYPE) is paid;
	// the last CT_BuildingShow of each position, which a section's "CT_BuildingShow *" sends again.
	int m_Gold;
	Dictionary<int, DateTime> m_CDEnd = new Dictionary<int, DateTime>();
	SortedDictionary<int, string> m_Buildings = new SortedDictionary<int, string>();

	void Track(string line)
	{
		Match m = Regex.Match(line, "^CT_PropLong w:13 l:(-?\\d+)|^CT_CharScore \\[(?: (?:\"[^\"]*\"|-?\\d+|\\[[^\\]]*\\])){6} (-?\\d+)");
		if (m.Success)
			m_Gold = int.Parse(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
		m = Regex.Match(line, "^CT_CoolDown w:(\\d+) l:(-?\\d+)");
		if (m.Success)
			m_CDEnd[int.Parse(m.Groups[1].Value)] = DateTime.Now.AddSeconds(int.Parse(m.Groups[2].Value));
		m = Regex.Match(line, "^CT_BuildingShow \"[^\"]*\" w:(\\d+)");
		if (m.Success)
			m_Buildings[int.Parse(m.Groups[1].Value)] = line;
	}

	int CDGold(string type)
	{
		int.TryParse(type, out int t);
		double left = m_CDEnd.TryGetValue(t, out DateTime end) ? Math.Max(0, (end - DateTime.Now).TotalSeconds) : 0;
		int rate = m_Data.CDRates.TryGetValue(t, out int r) ? r : m_Data.CDRates.GetValueOrDefault(0);
		return rate > 0 ? m_Gold - (int)Math.Ceiling(left / rate) : m_Gold;
	}

	// The items sent to the client (CT_InvAdd "GUID" l:ITEM .. {101 LEVEL 400 SOCKETS}), so that an item link
	// "[item:GUID]" goes out as the client writes one (cGameProperty.GetLinkWord: item, level, crit, rebound,
	// anti-hurt, sockets, gems).
	Dictionary<string, string> m_Items = new Dictionary<string, string>();

	string Items(string line)
	{
		Match m = Regex.Match(line, "^CT_InvAdd \"([^\"]+)\" l:(\\d+)");
		if (m.Success)
			m_Items[m.Groups[1].Value] = m.Groups[2].Value + "," + Field(line, 101) + ",0,0,0," + Field(line, 400) + ",000";
		return Regex.Replace(line, "\\[item:([^\\],]+)\\]", x => m_Items.TryGetValue(x.Groups[1].Value, out string v) ? "[item:" + v + "]" : x.Value);
	}

	static string Field(string line, int key)
	{
		Match m = Regex.Match(line, "[{ ]" + key + " (\\d+)");
		return m.Success ? m.Groups[1].Value : "0";
	}

	void SendSection(string key, string args)
	{
		List<byte[]> f = new List<byte[]>();
		string level = m_Data.Chars.Find(c => c[0] == m_Who[0] && c[2] == m_Who[2])?[3] ?? "1";
		string[] words = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string[] cmd = (key + " " + args).Split(' ', StringSplitOptions.RemoveEmptyEntries);   // "cmd" PREFIX ARGS
		string cdgold = CDGold(cmd.Length > 2 ? cmd[2] : "").ToString();
		bool skip = false;
		foreach (string l in m_Data.Sections[key]) {
			if (l[0] == '?' || l[0] == '!')
				skip = m_Flags.Contains(l.Substring(1)) == (l[0] == '!');
			if (skip)
				continue;
			if (l[0] == '+') m_Flags.Add(l.Substring(1));
			if (l[0] == '-') m_Flags.Remove(l.Substring(1));
			if ("+-?!".IndexOf(l[0]) >= 0)
				continue;
			string line = l.Replace("$account", m_Who[0]).Replace("$server", m_Who[1]).Replace("$name", m_Who[2])
				.Replace("$level", level).Replace("$args", args).Replace("$cdgold", cdgold);
			for (int i = 9; i >= 1; i--)
				line = line.Replace("$" + i, i <= words.Length ? words[i - 1] : "");
			if (line == "CT_BuildingShow *")
				foreach (string b in m_Buildings.Values)
					f.Add(MsgParser.Parse(b, m_Data));
			else {
				Track(line);
				f.Add(MsgParser.Parse(Items(line), m_Data));
			}
		}
		m_Conn.Send(Pack.Together(f));
	}

	// The client messages that the stand-in answers, as the command strings that [cmd PREFIX] sections match.
	static string Command(int fid, Unpack u)
	{
		switch (fid) {
		case 32771: return u.S();                                                      // ST_Input: a text command
		case 32770: return "recall " + u.L() + " " + u.L() + " " + u.W();              // ST_Recall: type, id, page
		case 32775: return "look " + u.S();                                            // ST_Look: guid
		case 32772: return "playerinfo " + u.S();                                      // ST_PlayerInfo: name
		case 32782: return "questlog " + u.B() + " " + u.L();                          // ST_QuestLog: type, quest
		case 32797: return "siap " + string.Join(" ", u.S(), u.S(), u.S(), u.S(), u.S(), u.S());   // ST_SIAP_check
		case 32779: return "channel " + u.B() + " " + u.S() + " " + u.S();             // ST_Channel: type, target, text
		default: return null;
		}
	}

	public void Run()
	{
		Tuple<int, byte[]> f;
		while ((f = m_Conn.Read()) != null) {
			Unpack u = new Unpack(f.Item2);
			lock (m_Data) {
				if (f.Item1 == 4352) { // MT_SLLOGIN: account, ticket
					u.S();
					if (!m_Data.Tickets.TryGetValue(u.S(), out m_Who))
						return;
					Console.WriteLine("game: " + m_Who[2] + " enters");
					SendSection("enter", "");
				}
				else if (m_Who != null && Command(f.Item1, u) is string cmd) {
					string best = null;
					foreach (string k in m_Data.Sections.Keys)
						if (k.StartsWith("cmd ") && (cmd == k.Substring(4) || cmd.StartsWith(k.Substring(4) + " ")) && (best == null || k.Length > best.Length))
							best = k;
					Console.WriteLine("game: " + cmd + (best == null ? " (no reply)" : ""));
					if (best != null)
						SendSection(best, cmd.Substring(Math.Min(cmd.Length, best.Length - 3)).Trim());
				}
				else
					Console.WriteLine("game: ignored fid " + f.Item1);
			}
		}
	}
}
