// Stand-in for the Unity engine's SerializeField attribute (not the engine): an editor hint, kept only so the scripts compile.
using System;

namespace UnityEngine {
	public sealed class SerializeField : Attribute {
	}
}
