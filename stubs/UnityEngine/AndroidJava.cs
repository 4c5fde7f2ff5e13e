// Stand-in for the Unity engine's JNI bridge (AndroidJavaObject, AndroidJavaClass,
// AndroidJavaProxy): a Java class name is served by a C# class in stubs/Plugins/Android marked with
// [JavaClass], and calls reach its members by name through reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Not an engine API: names the Java class a stand-in class plays.</summary>
	[AttributeUsage (AttributeTargets.Class)]
	public class JavaClassAttribute : Attribute
	{
		public readonly string Name;

		public JavaClassAttribute (string name)
		{
			Name = name;
		}
	}

	public class AndroidJavaObject
	{
		protected Type type;
		protected object instance;

		internal AndroidJavaObject (object instance)
		{
			this.instance = instance;
			type = instance == null ? null : instance.GetType ();
		}

		protected AndroidJavaObject ()
		{
		}

		public void Call (string methodName, params object[] args)
		{
			invoke (instance, methodName, args);
		}

		public T Call<T> (string methodName, params object[] args)
		{
			return wrap<T> (invoke (instance, methodName, args));
		}

		public T Get<T> (string fieldName)
		{
			return wrap<T> (type.GetField (fieldName).GetValue (instance));
		}

		/// <summary>
		/// Methods are matched by name and by each argument being an instance of the parameter
		/// type, with null fitting any parameter, so the first fitting overload declared wins;
		/// Unity matches a JNI signature built from the argument types instead.
		/// </summary>
		protected object invoke (object target, string methodName, object[] args)
		{
			args = args.Select (a => a is AndroidJavaObject ? ((AndroidJavaObject)a).instance : a).ToArray ();
			var method = type.GetMethods ().FirstOrDefault (m => m.Name == methodName && fits (m.GetParameters (), args));
			if (method == null) {
				throw new MissingMethodException (type.Name, methodName);
			}
			return method.Invoke (target, args);
		}

		static bool fits (ParameterInfo[] parameters, object[] args)
		{
			return parameters.Length == args.Length
				&& parameters.Zip (args, (p, a) => a == null || p.ParameterType.IsInstanceOfType (a)).All (ok => ok);
		}

		protected static T wrap<T> (object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) {
				return (T)(object)new AndroidJavaObject (value);
			}
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className)
		{
			type = AppDomain.CurrentDomain.GetAssemblies ().SelectMany (a => a.GetTypes ())
				.FirstOrDefault (t => t.GetCustomAttribute<JavaClassAttribute> () != null && t.GetCustomAttribute<JavaClassAttribute> ().Name == className);
			// An unknown class name throws TypeLoadException here, where Unity throws
			// AndroidJavaException.
			if (type == null) {
				throw new TypeLoadException ("No Java class " + className);
			}
		}

		public void CallStatic (string methodName, params object[] args)
		{
			invoke (null, methodName, args);
		}

		public T CallStatic<T> (string methodName, params object[] args)
		{
			return wrap<T> (invoke (null, methodName, args));
		}

		public T GetStatic<T> (string fieldName)
		{
			return wrap<T> (type.GetField (fieldName).GetValue (null));
		}
	}

	/// <summary>The Java side calls the proxy's methods by name through Invoke.</summary>
	public class AndroidJavaProxy
	{
		public readonly string javaInterface;

		public AndroidJavaProxy (string javaInterface)
		{
			this.javaInterface = javaInterface;
		}

		public virtual object Invoke (string methodName, object[] args)
		{
			return GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke (this, args);
		}
	}
}
