/*
 * Store screen that finds its five buy buttons and one return button by child name. A press on a
 * buy button goes to GameManager.BuyPoint with that button's index 0–4, and Start moves all six
 * objects to layer 20.
 */
using UnityEngine;

public class GameStore : MonoBehaviour
{
  private string[] ObjNameAy = new string[]{ "btn_buySP01", "btn_buySP02", "btn_buySP03", "btn_buySP04", "btn_buySP05",
                                             "btn_return" };
  private GameObject FObj;
  /// <summary>
  /// Only the first five names become wired buttons. The return button is found in Awake but gets
  /// no delegate here.
  /// </summary>
  private UIButton[] FBtnAy = new UIButton[5];

  //---------------------------------------------------------------------------------------------------
  private void ClickBuyBtn(IUIObject pObj)
  {
    GameManager.Instance().BuyPoint(ChickBtn((UIButton)pObj));
  }
  
  //---------------------------------------------------------------------------------------------------
  private int ChickBtn(UIButton pBtn)
  {
    for (int i = 0; i < FBtnAy.Length; i++)
    {
      if (FBtnAy[i] == pBtn)
        return i;
    }
    // Returns -1 when the sender is none of the buy buttons, and BuyPoint receives it as is.
    return -1;
  }

  //---------------------------------------------------------------------------------------------------
  void Awake()
  {
    for (int i = 0; i < ObjNameAy.Length; i++)
    {
      // Each named child must exist; Find returns null otherwise, and reading .gameObject then
      // throws.
      FObj = transform.Find(ObjNameAy[i]).gameObject;
      if (i < FBtnAy.Length)
      {
        FBtnAy[i] = FObj.GetComponent<UIButton>();
        FBtnAy[i].SetValueChangedDelegate(ClickBuyBtn);
      }
    }
  }
  
  //---------------------------------------------------------------------------------------------------
  void Start()
  {
    for (int i = 0; i < ObjNameAy.Length; i++)
    {
      FObj = transform.Find(ObjNameAy[i]).gameObject;
      FObj.layer = 20;
    }
  }
}
