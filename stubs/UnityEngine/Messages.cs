// Part of the engine stand-in (not the engine): calls script messages (Awake, Update, SendMessage...) by name through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Finds at most one parameterless and one one-parameter method per type and name, the most
	/// derived declaration winning, and caches them; Send passes a null value as the parameter
	/// type's default and hands exceptions thrown inside the call to Engine.ReportException.
	/// </summary>
	internal static class Messages {
		static Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Find(Type type, string name) {
			(Type, string) key = (type, name);
			MethodInfo[] found;
			if (s_cache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			HashSet<int> arities = new HashSet<int>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n > 1 || arities.Contains(n)) continue;
					arities.Add(n);
					list.Add(m);
				}
			}
			found = list.ToArray();
			s_cache[key] = found;
			return found;
		}

		/// <summary>Calls the method on the component: the one-parameter form when the value fits, else the one without.
		/// An IEnumerator result runs as a coroutine when startCoroutines is set.</summary>
		public static bool Send(Object target, string name, object value, bool startCoroutines) {
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0) return false;
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in methods) {
				if (m.GetParameters().Length == 0) none = m;
				else one = m;
			}
			MethodInfo call;
			object[] args;
			if (one != null && (value == null ? none == null : one.GetParameters()[0].ParameterType.IsInstanceOfType(value))) {
				call = one;
				Type pt = one.GetParameters()[0].ParameterType;
				args = new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			} else if (none != null) {
				call = none;
				args = new object[0];
			} else {
				Debug.LogError("Failed to call " + name + " of " + target.GetType().Name + " with a " + value.GetType().Name);
				return true;
			}
			object result;
			try {
				result = call.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Engine.ReportException(e.InnerException);
				return true;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && startCoroutines && target is MonoBehaviour) {
				((MonoBehaviour)target).StartCoroutine(routine);
			}
			return true;
		}
	}
}
