// Stand-in for the Unity engine's AndroidJavaClass (not the engine): binds a Java class name to the C# stand-in of that class and calls its static methods by name.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>
	/// The Java classes are stand-ins in this assembly whose full C# name is the Java class name
	/// (e.g. com.torreno.primate.ForcedKeyboardManager, in stubs/Plugins/). CallStatic calls
	/// the public static method of that name whose parameters take the given arguments; members
	/// whose names start with "Host" belong to the host and are not visible to Java callers.
	/// An unknown class or method logs a warning and the call returns the default value.
	/// </summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		protected string	m_className;
		protected Type		m_type;

		public AndroidJavaClass(string className)
		{
			m_className = className;
			m_type = (className == null) ? null : typeof(AndroidJavaClass).Assembly.GetType(className);
			if (m_type == null)
				Debug.LogWarning("AndroidJavaClass: unknown Java class '" + className + "'");
		}

		public void CallStatic(string methodName, params object[] args)
		{
			object result;
			Invoke(methodName, args, out result);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			object result;
			if (!Invoke(methodName, args, out result) || result == null)
				return default(ReturnType);
			if (result is ReturnType)
				return (ReturnType)result;
			Debug.LogWarning("AndroidJavaClass: " + m_className + "." + methodName + " returns " + result.GetType().Name + ", not " + typeof(ReturnType).Name);
			return default(ReturnType);
		}

		/// <summary>
		/// Finds and calls the static method; false (after a warning) when there is none.
		/// Exceptions thrown by the method pass through unchanged.
		/// </summary>
		protected bool Invoke(string methodName, object[] args, out object result)
		{
			result = null;
			if (m_disposed)
				throw new ObjectDisposedException("AndroidJavaClass " + m_className);
			if (args == null)
				args = new object[0];
			if (m_type == null)
			{
				Debug.LogWarning("AndroidJavaClass: cannot call " + methodName + " on unknown Java class '" + m_className + "'");
				return false;
			}

			MethodInfo method = FindMethod(methodName, args);
			if (method == null)
			{
				Debug.LogWarning("AndroidJavaClass: no static method " + methodName + " taking " + args.Length + " matching argument(s) in '" + m_className + "'");
				return false;
			}

			try
			{
				result = method.Invoke(null, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		protected MethodInfo FindMethod(string methodName, object[] args)
		{
			if (methodName == null || methodName.StartsWith("Host", StringComparison.Ordinal))
				return null;
			foreach (MethodInfo m in m_type.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if (m.Name != methodName || m.IsGenericMethodDefinition)
					continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != args.Length)
					continue;
				bool fits = true;
				for (int i = 0; i < ps.Length && fits; i++)
				{
					Type pt = ps[i].ParameterType;
					if (args[i] == null)
						fits = !pt.IsValueType;
					else
						fits = pt.IsInstanceOfType(args[i]);
				}
				if (fits)
					return m;
			}
			return null;
		}
	}
}
