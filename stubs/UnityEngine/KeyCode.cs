// Stand-in for the Unity engine's KeyCode (not the engine): the keys the scripts ask Input about.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Alpha1 = 49,
		Alpha2 = 50,
		BackQuote = 96,
		A = 97,
		C = 99,
		E = 101,
		H = 104,
		T = 116,
		Menu = 319
	}
}
