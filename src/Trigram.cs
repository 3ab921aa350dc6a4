/*
 * Is one slot on the trigram wheel, or the single floating copy that follows the pointer while a
 * glyph is dragged. Setting Glyph updates the glyph sprite and shows or hides the whole object.
 * Clicking a slot hands it to TrigramMaster.PickupTrigram. The floater tracks the last input
 * position each frame and asks the master to drop it once dragging stops.
 */
using UnityEngine;

public class Trigram : MonoBehaviour
{
	public Sprite m_glyphSprite;	
	public int m_goal;
	public bool m_isFloater = false;

	protected TrigramGlyph m_glyph;

	public TrigramGlyph Glyph
	{
		get
		{
			return m_glyph;
		}
		set
		{
			m_glyph = value;
            if (value != null)
            {
            m_glyphSprite.SetSpriteUV(value.uv);
            }
            else
            {
                m_glyphSprite.SetSpriteUV(null);
            }
            // Clearing the glyph deactivates this object, so an empty slot disappears until a
            // glyph is set again.
            gameObject.active = !(value == null);
        }
	}
	
	public TrigramMaster ParentPuzzle
	{
		get;
		set;
	}

    /// <summary>
    /// Does nothing on a non-floater. Only x and y follow the input, and z is kept.
    /// </summary>
    public void UpdateFloaterPosition()
    {
        if (m_isFloater == false)
        {
            return;
        }

        transform.position = new Vector3(HybridInput.LastInputPosition.x, HybridInput.LastInputPosition.y, transform.position.z);

        // A released drag drops the glyph on the same frame it is detected.
        if (HybridInput.Dragging == false)
        {
            ParentPuzzle.DropFloatingTrigram();
        }
        
    }

	// Use this for initialization
	protected void Start()
	{
        if (m_isFloater)
        {
            Glyph = null;
            gameObject.active = false;
        }
	}

    // Update is called once per frame
    protected void Update()
    {
        if (m_isFloater)
        {
            UpdateFloaterPosition();
        }
    }
	
	protected void OnInputDown()
	{
		ParentPuzzle.PickupTrigram(this);
	}
}
