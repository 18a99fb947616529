// Stand-in for EZ GUI's SpriteBase (no renderer here): the sprite kind that plays frame animations and reports their end.
public class SpriteBase : SpriteRoot
{
    public delegate void AnimCompleteDelegate(SpriteBase pSprite);

    protected AnimCompleteDelegate FAnimComplete;

    /// Called each time a non-looping animation has played its last frame.
    public void SetAnimCompleteDelegate(AnimCompleteDelegate pDelegate) { FAnimComplete = pDelegate; }
}
