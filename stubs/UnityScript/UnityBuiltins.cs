// Stand-in for UnityScript.Lang.UnityBuiltins (UnityScript runtime): the global parseInt/parseFloat functions.
using System.Globalization;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		// Like JavaScript: the number at the start of the text (after blanks) counts, the rest is ignored;
		// text without one gives 0 for parseInt (an int has no NaN) and NaN for parseFloat.
		public static int parseInt(string value)
		{
			int len = LeadingNumber(value, false);
			return len == 0 ? 0 : (int)double.Parse(value.Substring(0, len), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public static int parseInt(float value)
		{
			return (int)value;
		}

		public static int parseInt(double value)
		{
			return (int)value;
		}

		public static int parseInt(int value)
		{
			return value;
		}

		public static float parseFloat(string value)
		{
			int len = LeadingNumber(value, true);
			return len == 0 ? float.NaN : float.Parse(value.Substring(0, len), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public static float parseFloat(float value)
		{
			return value;
		}

		public static float parseFloat(double value)
		{
			return (float)value;
		}

		public static float parseFloat(int value)
		{
			return value;
		}

		// Length of the leading blanks plus number in value (0 when there is no number).
		static int LeadingNumber(string value, bool fraction)
		{
			if (value == null)
				return 0;
			int i = 0;
			while (i < value.Length && char.IsWhiteSpace(value[i]))
				i++;
			if (i < value.Length && (value[i] == '+' || value[i] == '-'))
				i++;
			int digits = 0;
			while (i < value.Length && value[i] >= '0' && value[i] <= '9') { i++; digits++; }
			if (fraction && i < value.Length && value[i] == '.')
			{
				i++;
				while (i < value.Length && value[i] >= '0' && value[i] <= '9') { i++; digits++; }
			}
			if (digits == 0)
				return 0;
			if (fraction && i < value.Length && (value[i] == 'e' || value[i] == 'E'))
			{
				int j = i + 1;
				if (j < value.Length && (value[j] == '+' || value[j] == '-'))
					j++;
				int exp = j;
				while (j < value.Length && value[j] >= '0' && value[j] <= '9')
					j++;
				if (j > exp)
					i = j;
			}
			return i;
		}
	}
}
