// Stand-in for the Unity engine's YieldInstruction (not the engine): what a coroutine can wait on.
namespace UnityEngine {
	public class YieldInstruction {
	}
}
