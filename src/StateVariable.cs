/*
 * Base asset type for saved state values. Subclasses override Serialize, Deserialize and Reset;
 * the base versions only warn or do nothing.
 */
using UnityEngine;

public class StateVariable : ScriptableObject {

    public virtual string Serialize() {
        Debug.LogWarning(name + " is trying to serialize but does not override Serialize()");
        return string.Empty;
    }

    public virtual void Deserialize(string s) {
        Debug.LogWarning(name + " is trying to deserialize but does not override Deserialize()");
    }

    public virtual void Reset() {
    }
}
