// Stand-in for the Unity engine's ScriptableObject (not the engine): data assets, made with CreateInstance.
using System;

namespace UnityEngine {
	public class ScriptableObject : Object {
		public static ScriptableObject CreateInstance(Type type) {
			ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
			Messages.Send(o, "OnEnable", null, false);
			return o;
		}

		public static T CreateInstance<T>() where T : ScriptableObject {
			return (T)CreateInstance(typeof(T));
		}
	}
}
