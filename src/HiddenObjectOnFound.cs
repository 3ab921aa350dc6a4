/*
 * Lets a per-object component customise what happens when a hidden object is found. A static table
 * maps each HiddenObject to its active handler. The static methods look that handler up and fall
 * back to no override, a null clip or a null coroutine when none is registered. Subclasses
 * override the virtual members.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HiddenObjectOnFound : MonoBehaviour {
    public HiddenObject m_hiddenObject;

    /// <summary>
    /// Static across scenes; only one handler per object, and the latest Start or re-enable wins.
    /// </summary>
    protected static Dictionary<HiddenObject, HiddenObjectOnFound> m_extant = new Dictionary<HiddenObject, HiddenObjectOnFound>();

    public static bool Exists(HiddenObject ho) {
        return m_extant.ContainsKey(ho);
    }

    public static bool CheckPickupSoundOverride(HiddenObject ho) {
        return Exists(ho) && m_extant[ho].OverridePickupSound;
    }
    public static AudioClip GetPickupSoundOverride(HiddenObject ho) {
        if(!Exists(ho)) return null;
        return m_extant[ho].PickupSound(ho);
    }

    public static Coroutine OnFound(HiddenObject ho) {
        if(Exists(ho)) {
            HiddenObjectOnFound handler = m_extant[ho];
            // The coroutine runs on the handler component, not on the caller.
            return handler.StartCoroutine(handler.OnFoundCoroutine(ho));
        }
        return null;
    }

    protected struct AudioOverridePair {
        public bool doOverride;
        public AudioClip overrideWith;
    }
    protected virtual bool OverridePickupSound {
        get {
            return false;
        }
    }
    protected bool m_started;

    /// <summary>
    /// m_started keeps OnEnable, which Unity calls before the first Start, from registering early;
    /// later re-enables register again.
    /// </summary>
    protected virtual void Start() {
        m_extant[m_hiddenObject] = this;
        m_started = true;
    }

    protected virtual void OnEnable() {
        if(m_started) m_extant[m_hiddenObject] = this;
    }

    /// <summary>
    /// Removes only its own entry, so a newer handler for the same object stays registered.
    /// </summary>
    protected virtual void OnDisable() {
        if(Exists(m_hiddenObject) && m_extant[m_hiddenObject] == this) m_extant.Remove(m_hiddenObject);
    }

    protected virtual AudioClip PickupSound(HiddenObject ho) {
        return null;
    }

    protected virtual IEnumerator OnFoundCoroutine(HiddenObject ho) {
        yield break;
    }
}
