/*
 * Builds a temporary drawn line. AddLine rotates the object from (pX,pY) toward (pX2,pY2) and
 * spawns up to six LinePrefabs pieces 0.35 apart as children. It then sizes the BoxCollider to
 * those pieces and grades the length into a score level. A Monster entering the trigger gets
 * ReSetJump. After RUNTIME seconds, Update asks GameControl (kind 0) or GameChallenge (kind 1) to
 * remove the line.
 */
using UnityEngine;

public class Line : MonoBehaviour
{
  private const float RUNTIME = 2.0f;

  private float FDisTime;
  /// <summary>
  /// 0 means GameControl and 1 means GameChallenge. Only the six-argument AddLine sets it;
  /// otherwise it stays 0.
  /// </summary>
  private int FKind;
  private int FScoreLv;

  public GameObject LinePrefabs;

  //---------------------------------------------------------------------------------------------------
  void OnTriggerEnter(Collider collider)
  {
    if (collider.tag == "Monster")
    {
      Monster FMonster = collider.gameObject.GetComponent<Monster>();
      FMonster.ReSetJump();
    }
  }

  //---------------------------------------------------------------------------------------------------
  void Update()
  {
    FDisTime += Time.deltaTime;
    if (FDisTime >= RUNTIME)
    {
      switch (FKind)
      {
        case 0:
          GameControl.Instance().DelLine();
          GameControl.Instance().DelGameObject(gameObject);
          break;
        case 1:
          GameChallenge.Instance().DelLine();
          GameChallenge.Instance().DelGameObject(gameObject);
          break;
      }
    }
  }

  //---------------------------------------------------------------------------------------------------
  public void AddLine(float pLength, float pX, float pY, float pX2, float pY2, int pKind)
  {
    FKind = pKind;
    // The kind is stored first so the collider material choice in the other overload sees it.
    AddLine(pLength, pX, pY, pX2, pY2);
  }

  //---------------------------------------------------------------------------------------------------
  public void AddLine(float pLength, float pX, float pY, float pX2, float pY2)
  {
    int FDir = 0;
    int FNum = 0;
    float FGap = 0.35f;

    float FLength = pLength;
    float m = (pX2 - pX);
    float cos, aco, a;

    Vector3 FPos = Vector3.zero;
    Quaternion FRot = Quaternion.Euler(0.0f, 0.0f, 0.0f);

    //角度計算
    if (m != 0)
    {
      // The angle comes from the x difference over pLength, so pLength must be the segment length.
      // For example, dx 3 and length 5 give acos(0.6) ≈ 53.13°. Acos only yields 0–180°, so
      // downward lines are handled by the 360 - a choice below.
      cos = m / pLength;
      aco = Mathf.Acos(cos);
      a = aco * Mathf.Rad2Deg;
    }
    else
      a = 90.0f;

    FPos.z = GameData.GAME_Z;
    // FDir 1 is right-up, 2 right-down, 3 left-up and 4 left-down. Downward cases use 360 - a so
    // the rotation points below the x axis.
    if (pX <= pX2 && a != 270.0f)
    {
      if (pY <= pY2)
      {
        FDir = 1;
        FRot = Quaternion.Euler(0.0f, 0.0f, a);
      }
      else
      {
        FDir = 2;
        FRot = Quaternion.Euler(0.0f, 0.0f, 360.0f - a);
      }
    }
    else
    {
      if (pY <= pY2)
      {
        FDir = 3;
        FRot = Quaternion.Euler(0.0f, 0.0f, a);
      }
      else
      {
        FDir = 4;
        FRot = Quaternion.Euler(0.0f, 0.0f, 360.0f - a);
      }
    }
    transform.position = new Vector3(pX, pY, GameData.GAME_Z);
    transform.rotation = FRot;

    // Pieces are made while the remaining length is positive, capped at six. For example, length
    // 1.0 gives 3 pieces at 0, 0.35 and 0.70 along the segment.
    for (int i = 0; i < 6; i++)
    {
      if (FLength > 0)
      {
        FNum++;
        GameObject FObj = null;
        switch (FDir)
        {
          case 1:
            // All four branches reduce to start + (end - start) * t, with t = i * 0.35 / pLength.
            FPos.x = pX + (pX2 - pX) * ((i * FGap) / pLength);
            FPos.y = pY + (pY2 - pY) * ((i * FGap) / pLength);
            FObj = (GameObject)Instantiate(LinePrefabs, FPos, FRot);
            FObj.transform.parent = transform;
            break;
          case 2:
            FPos.x = pX + (pX2 - pX) * ((i * FGap) / pLength);
            FPos.y = pY - (pY - pY2) * ((i * FGap) / pLength);
            FObj = (GameObject)Instantiate(LinePrefabs, FPos, FRot);
            FObj.transform.parent = transform;
            break;
          case 3:
            FPos.x = pX - (pX - pX2) * ((i * FGap) / pLength);
            FPos.y = pY + (pY2 - pY) * ((i * FGap) / pLength);
            FObj = (GameObject)Instantiate(LinePrefabs, FPos, FRot);
            FObj.transform.parent = transform;
            break;
          case 4:
            FPos.x = pX + (pX2 - pX) * ((i * FGap) / pLength);
            FPos.y = pY - (pY - pY2) * ((i * FGap) / pLength);
            FObj = (GameObject)Instantiate(LinePrefabs, FPos, FRot);
            FObj.transform.parent = transform;
            break;
        }
        FLength -= FGap;
      }
    }

    BoxCollider CBox = GetComponent<BoxCollider>();
    
    if(FKind == 1)
      CBox.material = Resources.Load("5.PhyMaterial/Line2", typeof (PhysicMaterial)) as PhysicMaterial;

    // Because the object itself is rotated, the collider spans the pieces along local x from the
    // start point. Three pieces give size 1.05 centred at 0.525.
    CBox.center = new Vector3(FNum * FGap / 2, 0.0f, 0.0f);
    CBox.size = new Vector3(FNum * FGap, 0.01f, 0.01f);

    // Lines over 2/3 of MaxLineLength get level 2, lines over 1/3 get 0, and shorter ones get 1.
    // With MaxLineLength 6, lengths 5, 3 and 2 give 2, 0 and 1.
    if (pLength > GameData.MaxLineLength * (2.0f / 3.0f))
      FScoreLv = 2;
    else if (pLength > GameData.MaxLineLength * (1.0f / 3.0f))
      FScoreLv = 0;
    else
      FScoreLv = 1;
  }

  //---------------------------------------------------------------------------------------------------
  public int GetScoreLv()
  {
    return FScoreLv;
  }
}
