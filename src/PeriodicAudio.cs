/*
 * Plays a clip from its list at random intervals as an effect that survives scene loads. It holds
 * off while SkippableLockout is active, while the current MetaState state is switched off in
 * m_info, or while the current location starts with an excluded prefix. m_info is a per-state
 * on/off table that SyncToMetaState keeps in step with the MetaState's states by id. Start runs
 * the whole cycle as an endless coroutine.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Audio/Periodic Audio")]
public class PeriodicAudio : MonoBehaviour {
    public AudioClip[] m_clips;
    public string[] m_excludeNodesByPrefix;

    /// <summary>
    /// The wait between plays is drawn from this range, so 240 to 300 means four to five minutes;
    /// m_missedDelay is the retry wait while playback is held off.
    /// </summary>
    public float m_minSeconds = 240;
    public float m_maxSeconds = 300;
    public float m_missedDelay = 15;
    [HideInInspector]
    public LinkedBool[] m_info;

    protected MetaState m_metastate;

    public void SyncToMetaState(MetaState ms) {
        if (ms == null) {
            return;
        }
        // Entries with matching ids keep their setting, new ids default to on, and entries for ids
        // that are gone are dropped; the result follows the order of ms.States.
        LinkedBool[] newInfo = new LinkedBool[ms.States.Length];
        for (int i=0; i < ms.States.Length; ++i) {
            LinkedBool info = null;
            for (int j = 0; j < m_info.Length; j++) {
                if (m_info[j].msiID == ms.States[i].id) {
                    info = m_info[j];
                    break;
                }
            }
            if (info == null) {
                info = new LinkedBool();
                info.msiID = ms.States[i].id;
                info.val = true;
            }
            newInfo[i] = info;
        }
        m_info = newInfo;
    }

    protected void OnMetaStateChange(MetaState meta) {
        // nothing to do here
    }

    protected IEnumerator Start() {
        m_metastate = GetComponent<MetaState>();
        gameObject.hideFlags = HideFlags.DontSave;
        while (true) {
            yield return new WaitForSeconds(Random.Range(m_minSeconds, m_maxSeconds));
            // Indexed by m_metastate.State, so m_info must have been synced to this MetaState;
            // every condition is checked again after each m_missedDelay.
            while (
                SkippableLockout.Active() ||
                (m_metastate != null && !m_info[m_metastate.State].val) ||
                System.Array.Exists(m_excludeNodesByPrefix, 
                    delegate(string prefix) {return (StateManager.CurrentLocationVar().Value.StartsWith(prefix));}
                )
            ) {
                yield return new WaitForSeconds(m_missedDelay);
            }
            AudioSource src = AudioManager.PlaySFX(m_clips, true);
            // The next interval starts once the clip has played through.
            yield return new WaitForSeconds(src.clip.length);
        }
    }
}
