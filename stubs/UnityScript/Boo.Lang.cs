// Stand-in for the Boo runtime (Boo.Lang.dll): the attribute and namespaces the decompiled scripts name.
using System;

namespace Boo.Lang
{
	// Marks a member whose value the Boo compiler treated as duck-typed; it carries no behaviour.
	[AttributeUsage(AttributeTargets.All)]
	public class DuckTypedAttribute : Attribute
	{
	}
}

namespace Boo.Lang.Builtins
{
	// The scripts import this name as a namespace (`using Boo.Lang.Builtins;`) and call nothing in it.
	internal static class NamespaceMarker
	{
	}
}
