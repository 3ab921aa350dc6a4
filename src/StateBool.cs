/*
 * A true/false state variable whose setter notifies StateManager subscribers only when the value
 * actually changes; Deserialize and Reset both go through that setter.
 */
using UnityEngine;

public class StateBool : StateVariable {
    protected bool m_value;

    public bool Value {
        get {
            return m_value;
        }
        set {
            bool oldVal = m_value;
            m_value = value;
            if(oldVal != value) StateManager.NotifySubscribers(this);
        }
    }

    public override string Serialize() {
        return m_value.ToString();
    }

    public override void Deserialize(string s) {
        Value = bool.Parse(s);
    }

    public override void Reset() {
        Value = false;
    }
}
