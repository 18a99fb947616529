/*
 * Shrinks a PackedSprite bar to a fraction of its start-up width and crops its UVs by the same
 * factor, so the texture is cut rather than squeezed.
 */
using UnityEngine;

public class LifeBar : MonoBehaviour
{
  private float FBarWidth;
  private PackedSprite FBar;
  private Rect FOldRect;

  //---------------------------------------------------------------------------------------------------
  void Awake()
  {
    FBar = ((PackedSprite)transform.GetComponent(typeof(PackedSprite)));
    FBar.autoResize = true;
  }
  
  //---------------------------------------------------------------------------------------------------
  void Start()
  {
    // The width and UVs taken in Start serve as the full-life reference.
    FBarWidth = FBar.width;
    FOldRect = FBar.GetUVs();
  }

  //---------------------------------------------------------------------------------------------------
  public bool SetLife(float pNum)
  {
    // pNum is mapped to (pNum + 0.02) / 1.041, so 1 becomes about 0.98 and 0 about 0.019. If the
    // mapped value is 0.02 or less, the method returns true and leaves the bar as it was.
    pNum += 0.02f; pNum /= 1.041f;

    if (pNum > 0.02f)
    {
      FBar.width = FBarWidth * pNum;
      FBar.SetUVs(new Rect(FOldRect.xMin, FOldRect.yMin, FOldRect.width * pNum, FOldRect.height));
      return false;
    }
    else
      return true;
  }
}
