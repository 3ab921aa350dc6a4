// Stand-in for the Unity engine's Object (not the engine): names, destruction (a destroyed object equals null), copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string m_name = string.Empty;
		internal bool m_destroyed;
		internal bool m_keepOnLoad;

		public virtual string name {
			get { return m_name; }
			set { m_name = value ?? string.Empty; }
		}

		public HideFlags hideFlags { get; set; }

		public override string ToString() {
			return m_name + " (" + GetType().Name + ")";
		}

		public static implicit operator bool(Object exists) {
			return !IsNull(exists);
		}

		static bool IsNull(Object o) {
			return (object)o == null || o.m_destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			if (other == null) return IsNull(this);
			return (object)this == other;
		}

		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			Destroy(obj, 0.0f);
		}

		/// <summary>Destroys the object at the end of the first frame after t seconds.</summary>
		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			Engine.QueueDestroy(obj, Time.time + t);
		}

		internal virtual void DestroyNow() {
			m_destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target) {
			if (IsNull(target)) return;
			target.m_keepOnLoad = true;
			Component c = target as Component;
			if (c != null) c.gameObject.transform.root.gameObject.m_keepOnLoad = true;
			GameObject go = target as GameObject;
			if (go != null) go.transform.root.gameObject.m_keepOnLoad = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Clone(original, t => { t.position = position; t.rotation = rotation; });
		}

		static Object Clone(Object original, System.Action<Transform> place) {
			if (IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null) {
				Object copy = (Object)original.MemberwiseClone();
				copy.m_keepOnLoad = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go ?? comp.gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = source.CloneShallow(map, null);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map)) {
				if (pair.Value is Component) Repoint(pair.Value, pair.Value.GetType(), map);
			}
			if (place != null) place(clone.transform);
			clone.AwakeHierarchy();
			return go != null ? clone : (Object)map[comp];
		}

		static void Repoint(object target, Type type, Dictionary<object, object> map) {
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (t.Assembly == typeof(Object).Assembly && t != type && f.Name.StartsWith("m_") == false) continue;
					object value = f.GetValue(target);
					if (value == null) continue;
					object mapped;
					if (map.TryGetValue(value, out mapped)) {
						f.SetValue(target, mapped);
					} else if (value is Array) {
						Array a = (Array)value;
						if (!typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) continue;
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; ++i) {
							object e = copy.GetValue(i);
							if (e != null && map.TryGetValue(e, out mapped)) copy.SetValue(mapped, i);
						}
						f.SetValue(target, copy);
					} else if (value is IList && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0])) {
						IList list = (IList)Activator.CreateInstance(value.GetType());
						foreach (object e in (IList)value) list.Add(e != null && map.TryGetValue(e, out mapped) ? mapped : e);
						f.SetValue(target, list);
					}
				}
			}
		}

		internal object CloneMembers() {
			// Copies every field, private and non-serialized ones included, and shares the objects
			// they reference; Unity's Instantiate copies only serialized fields, so more state
			// carries into a clone here.
			return MemberwiseClone();
		}
	}
}
