// Stand-in for EZ GUI's SpriteRoot (no renderer here): a sprite's look (hidden, color, width, UVs), shown by ToString in the text view.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
    public Color color = Color.white;
    public float width;
    public bool autoResize;
    // Hidden from the start (set in a prefab).
    public bool hideAtStart;

    private bool FHidden;
    private Rect FUVs = new Rect(0, 0, 1, 1);

    private void Awake()
    {
        if (hideAtStart) Hide(true);
    }

    public void Hide(bool pHide) { FHidden = pHide; }
    public bool IsHidden() { return FHidden; }
    public void SetColor(Color pColor) { color = pColor; }
    public Rect GetUVs() { return FUVs; }
    public void SetUVs(Rect pUVs) { FUVs = pUVs; }

    /// Copies the look of another sprite.
    public virtual void Copy(SpriteRoot pSource)
    {
        color = pSource.color;
        width = pSource.width;
        autoResize = pSource.autoResize;
        FHidden = pSource.FHidden;
        FUVs = pSource.FUVs;
    }

    protected override void CopyFrom(Component pSource)
    {
        var s = (SpriteRoot)pSource;
        FHidden = s.FHidden;
        FUVs = s.FUVs;
    }

    /// What the sprite shows, e.g. "PackedSprite walk 2/4 hidden".
    public override string ToString()
    {
        string s = GetType().Name + Details();
        if (width > 0) s += " width " + width.ToString("0.##");
        if (color.r != 1 || color.g != 1 || color.b != 1 || color.a != 1) s += " " + color;
        return FHidden ? s + " hidden" : s;
    }

    protected virtual string Details() { return string.Empty; }
}
