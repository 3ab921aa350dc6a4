/*
 * Keeps one scene-wide instance that plays background music and ambient sound chosen by priority,
 * plus one-shot effects and voice lines. Static Play and Cancel calls add or remove AudioRequest
 * entries in static lists and set a flag on the instance. LateUpdate clears each flag, sorts the
 * matching list and fades that source over to the top request's clip. Volumes are static and
 * clamped to 0..1. Awake sets the instance, so calls that need it log an error until then, and the
 * Cancel and priority-check errors are muted once the application quits.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {
    public AudioSource m_BGMAudioSource = null;
    public AudioSource m_AmbAudioSource = null;
    public AudioSource m_VoiceAudioSource = null;
    /// <summary>
    /// Seconds over which FadeOutAndPlay ramps a playing clip down to silence before switching,
    /// e.g. 0.4 is about 24 frames at 60 fps.
    /// </summary>
    public float m_fadeOutTime = 0.4f;

    /// <summary>
    /// Set by the first Awake; later instances only log a warning and are never used.
    /// </summary>
    private static AudioManager s_instance = null;
    private static float s_bgmVolume = 1.0f;
    private static float s_ambVolume = 1.0f;
    private static float s_sfxVolume = 1.0f;
    private static float s_voiceVolume = 1.0f;
    /// <summary>
    /// Sample position taken by SaveBGMTime; CheckBGMPriority seeks back to it when the winning
    /// clip is found stopped.
    /// </summary>
    private static int s_savedBGMTime = 0;
    /// <summary>
    /// Set in OnApplicationQuit so that cancels and priority checks during shutdown do not log
    /// errors.
    /// </summary>
    private static bool s_suppressNoInstanceErrors = false;

    /// <summary>
    /// Static, so requests outlive any one instance; new entries go at the end, and index 0 is the
    /// playing request only after a priority check has sorted the list.
    /// </summary>
    private static List<AudioRequest> m_bgmRequests = new List<AudioRequest>();
    private static List<AudioRequest> m_ambientRequests = new List<AudioRequest>();
    /// <summary>
    /// Flags read and cleared in LateUpdate, so several requests in one frame cause only one
    /// priority check.
    /// </summary>
    bool m_checkBGM = false;
    bool m_checkAmb = false;

    /// <summary>
    /// Each call adds a separate entry, even for a clip already requested; the returned request is
    /// the handle for CancelBGM, or null when there is no instance.
    /// </summary>
    public static AudioRequest PlayBGM(AudioClip clip, int priority) {
        if (s_instance == null) {
            Debug.LogError("No AudioManager singleton");
            return null;
        }

        AudioRequest req = new AudioRequest(clip, priority);
        m_bgmRequests.Add(req);
        s_instance.m_checkBGM = true;

        return req;
    }

    public static void CancelBGM(AudioClip clip) {
        if (s_instance == null) {
            if (!s_suppressNoInstanceErrors) {
                Debug.LogError("No AudioManager singleton");
            }

            return;
        }

        // Removes only the first request holding this clip; any others with the same clip stay in
        // the list.
        int i = m_bgmRequests.FindIndex(
            delegate(AudioRequest ar) { return ar.clip == clip; }
        );

        if (i >= 0) {
            m_bgmRequests.RemoveAt(i);
        }

        // Only removing the front entry, the last sorted winner, can change which clip plays;
        // appended entries never move it, and adding them already sets the flag.
        if (i == 0) {
            s_instance.m_checkBGM = true;
        }
    }

    public static void CancelBGM(AudioRequest ar) {
        if (s_instance == null) {
            if (!s_suppressNoInstanceErrors) {
                Debug.LogError("No AudioManager singleton");
            }

            return;
        }

        int i = m_bgmRequests.IndexOf(ar);
        if (i >= 0) {
            m_bgmRequests.RemoveAt(i);
        } else { // handle duplicate requests
            // Handle not in the list: the first request with the same clip is removed instead, and
            // that overload requests its own recheck, since i stays -1 here.
            CancelBGM(ar.clip);
        }

        if (i == 0) {
            s_instance.m_checkBGM = true;
        }
    }

    public static float BGMVolume {
        get { return s_bgmVolume; }
        set {
            // Clamped to 0..1 (1.5 becomes 1) and applied to the BGM source at once; later fades
            // also use it as full volume.
            s_bgmVolume = Mathf.Clamp01(value);
            s_instance.m_BGMAudioSource.volume = s_bgmVolume;
        }
    }

    public static AudioRequest PlayAmb(AudioClip clip, int priority) {
        if (s_instance == null) {
            Debug.LogError("No AudioManager singleton");
            return null;
        }

        AudioRequest req = new AudioRequest(clip, priority);
        m_ambientRequests.Add(req);
        s_instance.m_checkAmb = true;

        return req;
    }

    public static void CancelAmb(AudioClip clip) {
        if (s_instance == null) {
            if (!s_suppressNoInstanceErrors) {
                Debug.LogError("No AudioManager singleton");
            }

            return;
        }

        int i = m_ambientRequests.FindIndex(
            delegate(AudioRequest ar) { return ar.clip == clip; }
        );

        if (i >= 0) {
            m_ambientRequests.RemoveAt(i);
        }

        if (i == 0) {
            s_instance.m_checkAmb = true;
        }
    }

    public static void CancelAmb(AudioRequest ar) {
        if (s_instance == null) {
            if (!s_suppressNoInstanceErrors) {
                Debug.LogError("No AudioManager singleton");
            }

            return;
        }

        int i = m_ambientRequests.IndexOf(ar);
        if (i >= 0) {
            m_ambientRequests.RemoveAt(i);
        } else { // handle duplicate requests
            CancelAmb(ar.clip);
        }

        if (i == 0) {
            s_instance.m_checkAmb = true;
        }
    }

    public static float AmbVolume {
        get { return s_ambVolume; }
        set {
            s_ambVolume = Mathf.Clamp01(value);
            // Applied to the ambient source at once, as with BGMVolume.
            s_instance.m_AmbAudioSource.volume = s_ambVolume;
        }
    }

    public static AudioSource PlaySFX(AudioClip clip) {
        // The effect object is destroyed on the next scene load.
        return PlaySFX(clip, false);
    }

    public static AudioSource PlaySFX(AudioClip clip, bool dontDestroyOnLoad) {
        // A fresh object per call, named after the clip; volume is read from SFXVolume at start,
        // so later changes do not reach sounds already playing.
        GameObject go = new GameObject("AudioManager One-Shot: " + clip.name);
        go.transform.position = Vector3.zero;

        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = SFXVolume;
        source.Play();

        if (dontDestroyOnLoad) {
            GameObject.DontDestroyOnLoad(go);
        }

        // Destroy is scheduled clip.length seconds after the call.
        GameObject.Destroy(go, clip.length);
        return source;
    }

    public static float SFXVolume {
        get { return s_sfxVolume; }
        set {
            s_sfxVolume = Mathf.Clamp01(value);
        }
    }

    /// <summary>
    /// One counter shared by every call and every array.
    /// </summary>
    private static int fakeRandomCounter = 0;
    public static AudioSource PlaySFX(AudioClip[] clips) {
        return PlaySFX(clips, false);
    }

    public static AudioSource PlaySFX(AudioClip[] clips, bool dontDestroyOnLoad) {
        if (clips.Length == 0) {
            return null;
        }
        // don't play the same sound twice
        AudioSource src = PlaySFX(clips[fakeRandomCounter % clips.Length], dontDestroyOnLoad);
        // Random.Range with ints excludes the upper bound, so the step is 1 or 2; with 3 clips and
        // the counter at 0, the next pick is index 1 or 2, not 0.
        fakeRandomCounter += Random.Range(1, 3);
        return src;
    }

    public static void PlayVoice(AudioClip clip) {
        if (s_instance == null) {
            Debug.LogError("No AudioManager singleton");
            return;
        }
        // Runs the same fade as music, so a line in progress fades out before the new one starts;
        // a null clip fades out and leaves the source stopped.
        s_instance.StartCoroutine(s_instance.FadeOutAndPlay(clip, s_instance.m_VoiceAudioSource, s_voiceVolume));
    }

    public static void StopVoice() {
        if (s_instance == null) {
            Debug.LogError("No AudioManager singleton");
            return;
        }
        // Stops at once, with no fade.
        s_instance.m_VoiceAudioSource.Stop();
    }

    public static void SaveBGMTime() {
        if (s_instance == null) {
            Debug.LogError("No AudioManager singleton");
            return;
        }

        s_savedBGMTime = s_instance.m_BGMAudioSource.timeSamples;
    }

    public static float VoiceVolume {
        get { return s_voiceVolume; }
        set {
            s_voiceVolume = Mathf.Clamp01(value);
        }
    }

    /// <summary>
    /// Volume falls linearly from maxVol to 0: with a 0.4 s fade, after 0.1 s t is 0.3 and volume
    /// is 0.75 × maxVol. If nothing is playing, it switches at once; volume is reset to maxVol
    /// before the new clip starts.
    /// </summary>
    System.Collections.IEnumerator FadeOutAndPlay(AudioClip clip, AudioSource source, float maxVol) {
        if (source.clip != null && source.isPlaying == true) {
            float t = m_fadeOutTime;
            while (t > 0) {
                source.volume = (t / m_fadeOutTime) * maxVol;
                // Waits one frame before reading Time.deltaTime.
                yield return 1;
                t -= Time.deltaTime;
            }
        }
        source.Stop();
        source.volume = maxVol;
        source.clip = clip;
        if (clip != null) {
            source.Play();
        }
        yield break;
    }

    static void CheckBGMPriority() {
        // sort the list by priority
        m_bgmRequests.Sort(AudioRequest.Compare);

        AudioClip clip = null;
        if (m_bgmRequests.Count > 0) {
            clip = m_bgmRequests[0].clip;
        }

        if (s_instance == null || s_instance.m_BGMAudioSource == null) {
            if (!s_suppressNoInstanceErrors) {
                Debug.LogError("BGM Priority check failed due to missing references");
            }
        } else if (clip != null && clip == s_instance.m_BGMAudioSource.clip) {
            if (!s_instance.m_BGMAudioSource.isPlaying) {
                s_instance.m_BGMAudioSource.Play();
                s_instance.m_BGMAudioSource.timeSamples = s_savedBGMTime;
                Debug.LogWarning("AudioManager lost the beat! Resumed from saved point");
            }
        } else {
            // A different winner, or null when no requests are left, which fades the music to
            // silence.
            s_instance.StartCoroutine(s_instance.FadeOutAndPlay(clip, s_instance.m_BGMAudioSource, s_bgmVolume));
        }
    }

    static void CheckAmbientPriority() {
        // sort the list by priority
        m_ambientRequests.Sort(AudioRequest.Compare);

        AudioClip clip = null;
        if (m_ambientRequests.Count > 0) {
            clip = m_ambientRequests[0].clip;
        }

        if (s_instance == null || s_instance.m_AmbAudioSource == null) {
            if (!s_suppressNoInstanceErrors) {
                Debug.LogError("Ambient Priority check failed due to missing references");
            }
        } else if (clip != s_instance.m_AmbAudioSource.clip) {
            s_instance.StartCoroutine(s_instance.FadeOutAndPlay(clip, s_instance.m_AmbAudioSource, s_ambVolume));
        }
    }

    void Awake() {
        if (s_instance != null) {
            Debug.LogWarning("Multiple instances of AudioManager singleton.");
        } else {
            s_instance = this;
        }
    }

    void OnApplicationQuit() {
        s_suppressNoInstanceErrors = true;
    }

    /// <summary>
    /// Runs after every Update in the frame, so requests made there are resolved in the same frame.
    /// </summary>
    void LateUpdate() {
        if (m_checkBGM) {
            m_checkBGM = false;
            CheckBGMPriority();
        }

        if (m_checkAmb) {
            m_checkAmb = false;
            CheckAmbientPriority();
        }
    }
}
