using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What can be skipped now (running action queues). The SkipButton shows while anything can be
/// skipped and hides when nothing can.
/// </summary>
public static class SkipManager {
	private static List<ISkippable> s_skippables = new List<ISkippable>();

	public static int SkippableCount {
		get { return s_skippables.Count; }
	}

	public static void Add(ISkippable skippable) {
		s_skippables.Add(skippable);
		if (s_skippables.Count == 1) {
			SkipButton.Show();
		}
	}

	public static void Remove(ISkippable skippable) {
		if (s_skippables.Remove(skippable) && s_skippables.Count == 0) {
			SkipButton.Hide();
		}
	}

	/// <summary>
	/// Skips everything that can be skipped now.
	/// </summary>
	public static void TriggerSkip() {
		ISkippable[] skipping = s_skippables.ToArray();
		foreach (ISkippable s in skipping) {
			Remove(s);
		}
		foreach (ISkippable s in skipping) {
			s.Skip();
		}
	}
}
