// Stand-in for Boo.Lang.Runtime.RuntimeServices (Boo runtime): the late-bound operators and conversions
// that compiled UnityScript calls when a value's static type is Object.
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// a + b: text when either side is a string, numbers otherwise (int+int int, widened to the wider side).
		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(object lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static object op_Addition(object lhs, object rhs)
		{
			if (lhs is string || rhs is string || lhs is char || rhs is char)
				return string.Concat(lhs, rhs);
			if (IsNumber(lhs) && IsNumber(rhs))
			{
				switch (Wider(lhs, rhs))
				{
					case TypeCode.Double: return ToDouble(lhs) + ToDouble(rhs);
					case TypeCode.Single: return (float)ToDouble(lhs) + (float)ToDouble(rhs);
					case TypeCode.Decimal: return ToDecimal(lhs) + ToDecimal(rhs);
					case TypeCode.Int64: return Convert.ToInt64(lhs, CultureInfo.InvariantCulture) + Convert.ToInt64(rhs, CultureInfo.InvariantCulture);
					default: return Convert.ToInt32(lhs, CultureInfo.InvariantCulture) + Convert.ToInt32(rhs, CultureInfo.InvariantCulture);
				}
			}
			MethodInfo op = FindOperator("op_Addition", lhs, rhs);
			if (op == null)
				throw new InvalidOperationException("operator + is not defined for " + TypeName(lhs) + " and " + TypeName(rhs));
			return op.Invoke(null, new object[] { lhs, rhs });
		}

		// a == b on untyped values: numbers by value across types, arrays element by element, otherwise Equals.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs))
				return true;
			if (lhs == null)
				return rhs.Equals(null);
			if (rhs == null)
				return lhs.Equals(null);
			if (IsNumber(lhs) && IsNumber(rhs))
			{
				TypeCode t = Wider(lhs, rhs);
				if (t == TypeCode.Double || t == TypeCode.Single)
					return ToDouble(lhs) == ToDouble(rhs);
				return ToDecimal(lhs) == ToDecimal(rhs);
			}
			System.Array la = lhs as System.Array, ra = rhs as System.Array;
			if (la != null && ra != null)
				return op_Equality(la, ra);
			return lhs.Equals(rhs);
		}

		public static bool op_Equality(System.Array lhs, System.Array rhs)
		{
			if (ReferenceEquals(lhs, rhs))
				return true;
			if (lhs == null || rhs == null || lhs.Length != rhs.Length)
				return false;
			for (int i = 0; i < lhs.Length; i++)
			{
				if (!EqualityOperator(lhs.GetValue(i), rhs.GetValue(i)))
					return false;
			}
			return true;
		}

		// Truth of an untyped value: null false, bool itself, numbers when non-zero, a type's own
		// implicit bool (UnityEngine.Object: false once destroyed), anything else true.
		public static bool ToBool(object value)
		{
			if (value == null)
				return false;
			if (value is bool)
				return (bool)value;
			if (IsNumber(value))
				return ToDouble(value) != 0.0;
			MethodInfo op = FindConversion(value.GetType(), typeof(bool), true);
			if (op != null)
				return (bool)op.Invoke(null, new object[] { value });
			return true;
		}

		public static int UnboxInt32(object value)
		{
			if (value is int)
				return (int)value;
			return ((IConvertible)value).ToInt32(CultureInfo.InvariantCulture);
		}

		// Converts a value to the target type: as is when it already is one, numeric conversions,
		// enums, and the types' own implicit/explicit conversion operators.
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
				return value;
			Type from = value.GetType();
			if (toType.IsEnum && IsNumber(value))
				return Enum.ToObject(toType, Convert.ChangeType(value, Enum.GetUnderlyingType(toType), CultureInfo.InvariantCulture));
			if (IsNumericType(toType) && (IsNumber(value) || value is bool || value is char))
				return Convert.ChangeType(value is Enum ? Convert.ChangeType(value, Enum.GetUnderlyingType(from), CultureInfo.InvariantCulture) : value, toType, CultureInfo.InvariantCulture);
			MethodInfo op = FindConversion(from, toType, true) ?? FindConversion(from, toType, false);
			if (op != null)
				return op.Invoke(null, new object[] { value });
			throw new InvalidCastException("Cannot convert " + from.FullName + " to " + toType.FullName + ".");
		}

		static bool IsNumericType(Type t)
		{
			switch (Type.GetTypeCode(t))
			{
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
					return !t.IsEnum;
			}
			return false;
		}

		// Numbers include enums, which the language compares and adds as their values.
		static bool IsNumber(object value)
		{
			return value != null && (value is Enum || IsNumericType(value.GetType()));
		}

		static TypeCode Code(object value)
		{
			return Type.GetTypeCode(value is Enum ? Enum.GetUnderlyingType(value.GetType()) : value.GetType());
		}

		// The wider of two number types: double, float, decimal, long (any 64-bit or uint), else int.
		static TypeCode Wider(object a, object b)
		{
			TypeCode[] order = { TypeCode.Double, TypeCode.Single, TypeCode.Decimal };
			TypeCode ta = Code(a), tb = Code(b);
			foreach (TypeCode t in order)
			{
				if (ta == t || tb == t)
					return t;
			}
			foreach (TypeCode t in new TypeCode[] { ta, tb })
			{
				if (t == TypeCode.Int64 || t == TypeCode.UInt64 || t == TypeCode.UInt32)
					return TypeCode.Int64;
			}
			return TypeCode.Int32;
		}

		static double ToDouble(object value)
		{
			if (value is Enum)
				value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
			return Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}

		static decimal ToDecimal(object value)
		{
			if (value is Enum)
				value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
			return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
		}

		static string TypeName(object value)
		{
			return value == null ? "null" : value.GetType().FullName;
		}

		static MethodInfo FindOperator(string name, object lhs, object rhs)
		{
			Type[] args = new Type[] { lhs == null ? typeof(object) : lhs.GetType(), rhs == null ? typeof(object) : rhs.GetType() };
			foreach (object side in new object[] { lhs, rhs })
			{
				if (side == null)
					continue;
				MethodInfo m = side.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Static, null, args, null);
				if (m != null)
					return m;
			}
			return null;
		}

		static MethodInfo FindConversion(Type from, Type to, bool isImplicit)
		{
			string name = isImplicit ? "op_Implicit" : "op_Explicit";
			foreach (Type owner in new Type[] { from, to })
			{
				for (Type t = owner; t != null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name || !to.IsAssignableFrom(m.ReturnType))
							continue;
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from))
							return m;
					}
				}
			}
			return null;
		}
	}
}
