// Stand-in for the AOT.MonoPInvokeCallbackAttribute of the engine's scripting runtime: marks a
// static method that native code calls back through a delegate of the given type.
using System;

namespace AOT
{
	[AttributeUsage (AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute (Type type)
		{
		}
	}
}
