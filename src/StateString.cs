/*
 * A string state variable that starts empty and serializes its text as-is. Its setter notifies
 * subscribers on any change, including on load or reset.
 */
using UnityEngine;

public class StateString : StateVariable {
    protected string m_value = string.Empty;

    public string Value {
        get {
            return m_value;
        }
        set {
            string oldVal = m_value;
            m_value = value;
            if(oldVal != value) StateManager.NotifySubscribers(this);
        }
    }

    public override string Serialize() {
        return m_value;
    }

    public override void Deserialize(string s) {
        Value = s;
    }

    public override void Reset() {
        Value = string.Empty;
    }
}
