/*
 * Shows a number by playing the PackedSprite animation whose index equals it; Awake caches that
 * sprite component first.
 */
#region Header
using UnityEngine;
#endregion
#region Number
public class Number : MonoBehaviour {
    #region Field
    PackedSprite FPackedSprite;
    #endregion
    #region Main Method
    void Awake() {
        FPackedSprite = GetComponent<PackedSprite>();
    }
    #endregion
    #region Public Method
    public void SetNumber(int pNum) {
        FPackedSprite.PlayAnim(pNum);
    }
    #endregion
}
#endregion
