// Stand-in for the PasswordSharp library: CryptUtils.Crypt, the MD5-based crypt ("$1$salt$hash").
// No served package does MD5-crypt, so the published algorithm is written here on top of MD5.
using System;
using System.Security.Cryptography;
using System.Text;

namespace PasswordSharp
{
	public static class CryptUtils
	{
		const string Magic = "$1$";
		const string Itoa64 = "./0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

		// salt may be the bare salt or a whole setting ("$1$salt$..."); at most 8 salt characters count.
		public static string Crypt(string password, string salt)
		{
			if (salt.StartsWith(Magic, StringComparison.Ordinal))
				salt = salt.Substring(Magic.Length);
			int end = salt.IndexOf('$');
			if (end >= 0)
				salt = salt.Substring(0, end);
			if (salt.Length > 8)
				salt = salt.Substring(0, 8);

			byte[] pw = Encoding.UTF8.GetBytes(password);
			byte[] sl = Encoding.UTF8.GetBytes(salt);
			byte[] magic = Encoding.ASCII.GetBytes(Magic);

			byte[] alt = MD5.HashData(Join(pw, sl, pw));
			var ctx = new System.IO.MemoryStream();
			Append(ctx, pw, magic, sl);
			for (int left = pw.Length; left > 0; left -= 16)
				ctx.Write(alt, 0, Math.Min(left, 16));
			for (int i = pw.Length; i != 0; i >>= 1)
			{
				if ((i & 1) != 0)
					ctx.WriteByte(0);
				else
					ctx.WriteByte(pw[0]);
			}
			byte[] final = MD5.HashData(ctx.ToArray());

			for (int i = 0; i < 1000; i++)
			{
				var round = new System.IO.MemoryStream();
				Append(round, (i & 1) != 0 ? pw : final);
				if (i % 3 != 0)
					Append(round, sl);
				if (i % 7 != 0)
					Append(round, pw);
				Append(round, (i & 1) != 0 ? final : pw);
				final = MD5.HashData(round.ToArray());
			}

			var sb = new StringBuilder(Magic).Append(salt).Append('$');
			To64(sb, (final[0] << 16) | (final[6] << 8) | final[12], 4);
			To64(sb, (final[1] << 16) | (final[7] << 8) | final[13], 4);
			To64(sb, (final[2] << 16) | (final[8] << 8) | final[14], 4);
			To64(sb, (final[3] << 16) | (final[9] << 8) | final[15], 4);
			To64(sb, (final[4] << 16) | (final[10] << 8) | final[5], 4);
			To64(sb, final[11], 2);
			return sb.ToString();
		}

		static byte[] Join(params byte[][] parts)
		{
			var ms = new System.IO.MemoryStream();
			Append(ms, parts);
			return ms.ToArray();
		}

		static void Append(System.IO.MemoryStream ms, params byte[][] parts)
		{
			foreach (byte[] p in parts)
				ms.Write(p, 0, p.Length);
		}

		static void To64(StringBuilder sb, int v, int n)
		{
			for (; n > 0; n--, v >>= 6)
				sb.Append(Itoa64[v & 0x3f]);
		}
	}
}
