/*
 * Maps transition types to effect clip arrays, built once in Awake from groups set in the
 * Inspector. Static Play looks up the array and plays it through AudioManager as an effect kept
 * across scene loads. Calls before an instance exists do nothing, and later instances only warn.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu("")]
public class TransitionSounds : MonoBehaviour {
    protected Dictionary<TransitionType, AudioClip[]> m_soundsByType;

    public TransitionSoundGroup[] m_soundGroups;

    protected static TransitionSounds m_instance = null;

    public static void Play() {
        // Plays the first group's clips, whatever its type.
        if (m_instance)
            AudioManager.PlaySFX( m_instance.m_soundGroups[ 0 ].m_sfx,
                true );
    }
    public static void Play( TransitionType t ) {
        if ( m_instance && m_instance.m_soundsByType.ContainsKey( t ) )
            AudioManager.PlaySFX( m_instance.m_soundsByType[ t ],
                true );
    }

    protected void Awake() {
        if ( !m_instance ) {
            m_instance = this;

            m_soundsByType = new Dictionary<TransitionType, AudioClip[]>();
            foreach ( TransitionSoundGroup g in m_soundGroups ) {
                // When several groups share a type, the last one wins.
                m_soundsByType[ g.m_type ] = g.m_sfx;
            }
        } else {
            Debug.LogWarning( "Transition Sounds already exists",
                gameObject );
        }
    }
}

[Serializable]
public class TransitionSoundGroup {
	public TransitionType m_type;
	public AudioClip[] m_sfx;
}
