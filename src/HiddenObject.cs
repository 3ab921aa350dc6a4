using UnityEngine;

/// <summary>
/// Add to an object in a Hidden Object Scene, ordinarily parented by a HiddenObjectScene
/// </summary>
[AddComponentMenu("Hidden Object Scenes/HiddenObject")]
[RequireComponent(typeof(Sprite), typeof(Animation))]
public class HiddenObject : MonoBehaviour {
    public string m_name;

    /// <summary>
    /// We need a prettier name.
    /// </summary>
    public string PrettyName {
        get {
            return m_name;
        }
    }

    /// <summary>
    /// When present in a shuffling order, tracks which index this is chosen as.
    /// </summary>
    public int ChosenIndex { get; set; }

    /// <summary>
    /// Any click on the object counts as finding it.
    /// </summary>
    public void OnInputDown(Vector2 position) {
        HiddenObjectScene.GetObject(this);
    }
}
