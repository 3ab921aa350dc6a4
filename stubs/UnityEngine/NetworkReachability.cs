// Stand-in for the Unity engine's NetworkReachability (not the engine): what Application.internetReachability reports.
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}
}
