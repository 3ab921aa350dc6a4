using UnityEngine;

public class AudioRequest {
    public AudioClip clip;
    public int priority;
    public float timestamp;

    public AudioRequest(AudioClip clip, int priority) {
        this.clip = clip;
        this.priority = priority;

        // realtimeSinceStartup ignores timeScale.
        timestamp = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Sorts by priority from high to low; at equal priority, the earlier request comes first.
    /// </summary>
    public static int Compare(AudioRequest a, AudioRequest b) {
        // higher number = higher priority
        if (a.priority < b.priority)
            return 1;
        if (a.priority > b.priority)
            return -1;
        // under the same priority level, the oldest request is higher
        if (a.timestamp < b.timestamp)
            return -1;
        if (a.timestamp > b.timestamp)
            return 1;
        return 0;
    }
}
