/*
 * Pairs a glyph id with the sprite UV that draws it; TrigramMaster creates one per entry of
 * m_glyphUVs, using the array index as the id.
 */
using UnityEngine;

public class TrigramGlyph
{
    public int id;
    public SpriteUV uv;

    public TrigramGlyph(int id, SpriteUV uv)
    {
        this.id = id;
        this.uv = uv;
    }
}
