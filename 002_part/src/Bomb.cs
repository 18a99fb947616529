/*
 * Acts as a projectile that gets a sphere collider and a rigidbody in Awake and is launched by
 * Fire with a random force to the right or left. Its kind picks the manager that removes it: kind
 * 0 goes to GameControl, and kinds 1 and 2 go to GameChallenge. Trigger hits damage or kill
 * Monster and FlyMonster, press a WaterBtn, or score a Bucket with the bomb's power, and walls
 * simply remove it. A kind-2 bomb with power 6 is not removed at once: it plays animation 7, and
 * Update removes it half a second later.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
	private bool IsBoom;

	private int FKind;

	private int FPower = 1;

	private int FDir;

	private float FSTime;

	private Rigidbody FRB;

	private GameObject FObj;

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.tag == "Wall")
		{
			DelObj(0);
		}
		else if (collision.collider.tag == "Line")
		{
			// Hitting a Line moves the bomb onto layer 17, the layer kind-2 bombs start on.
			gameObject.layer = 17;
			GameManager.Instance().SetAudio("0043");
		}
		else if (collision.collider.tag == "Skill")
		{
			gameObject.layer = 21;
			FRB.Sleep();
		}
	}

	private void OnTriggerEnter(Collider collider)
	{
		if (collider.tag == "Wall")
		{
			DelObj(0);
		}
		else if (collider.tag == "Monster")
		{
			Monster monster = collider.gameObject.GetComponent<Monster>();
			// Dead targets are ignored, and the bomb survives.
			if (monster.GetStatus() == GameData.ActStatus.DEATH)
			{
				return;
			}
			// A monster already in DAMAGE, or a kind-10+ monster using a skill, absorbs the bomb
			// without further effect.
			if (monster.GetStatus() == GameData.ActStatus.DAMAGE || (monster.GetStatus() == GameData.ActStatus.SKILL && monster.GetKind() >= 10))
			{
				DelObj(0);
				return;
			}
			DelObj(0);
			// A positive result leaves the monster in DAMAGE. Kind 10 and above also score
			// Data.Score × FPower per hit, e.g. score 20 with power 3 gives 60.
			if (monster.GetLife(false, FPower) > 0)
			{
				monster.SetActStatus(GameData.ActStatus.DAMAGE);
				if (monster.GetKind() >= 10)
				{
					GameControl.Instance().AddScore(1, monster.Data.Score * FPower, monster.transform.position);
				}
			}
			else if (monster.GetStatus() != GameData.ActStatus.DEATH)
			{
				GameControl.Instance().DelMonster(monster.GetKind() >= 10, true, monster.GetPos(), monster.Data.Score, monster.transform.position);
				monster.SetActStatus(GameData.ActStatus.DEATH);
			}
		}
		else if (collider.tag == "FlyMonster")
		{
			FlyMonster flyMonster = collider.gameObject.GetComponent<FlyMonster>();
			if (flyMonster.GetStatus() == GameData.ActStatus.DEATH)
			{
				return;
			}
			if (flyMonster.GetStatus() == GameData.ActStatus.DAMAGE)
			{
				DelObj(0);
				return;
			}
			DelObj(0);
			if (flyMonster.GetLife(FPower) > 0)
			{
				flyMonster.SetActStatus(GameData.ActStatus.DAMAGE);
			}
			else if (flyMonster.GetStatus() != GameData.ActStatus.DEATH)
			{
				GameControl.Instance().DelFlyMonster(flyMonster.GetKind(), flyMonster.Data.Score, flyMonster.transform.position);
				flyMonster.SetActStatus(GameData.ActStatus.DEATH);
			}
		}
		else if (collider.tag == "WaterBtn")
		{
			DelObj(0);
			WaterBtn waterBtn = collider.gameObject.GetComponent<WaterBtn>();
			waterBtn.ClickBtn();
		}
		else if (collider.tag == "Bucket")
		{
			// DelObj sets IsBoom, so one bomb can score only one bucket.
			if (IsBoom)
			{
				return;
			}
			// Argument 1 tells a power-6 bomb to show its DelScore child.
			DelObj(1);
			Bucket bucket = collider.gameObject.GetComponent<Bucket>();
			bucket.ClickBucket(FPower);
		}
	}

	/// <summary>
	/// pKind matters only for kind 2 with power 6, where 1 shows DelScore upright. Every path sets
	/// IsBoom first.
	/// </summary>
	private void DelObj(int pKind)
	{
		IsBoom = true;
		switch (FKind)
		{
		case 0:
			GameControl.Instance().DelGameObject(gameObject);
			break;
		case 1:
			GameChallenge.Instance().DelGameObject(gameObject);
			break;
		case 2:
			// Power 6 plays animation 7, stops the body and starts a 0.5 s timer that Update
			// counts down before removal.
			if (FPower != 6)
			{
				GameChallenge.Instance().DelGameObject(gameObject);
				break;
			}
			GetComponent<PackedSprite>().PlayAnim(7);
			FSTime = 0.5f;
			FRB.Sleep();
			if (pKind == 1)
			{
				FObj.SetActiveRecursively(true);
				transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			}
			break;
		}
	}

	private void Awake()
	{
		gameObject.tag = "Bomb";
		gameObject.layer = 8;
		SphereCollider sphereCollider = gameObject.AddComponent<SphereCollider>();
		sphereCollider.radius = 0.28f;
		FRB = gameObject.AddComponent<Rigidbody>();
	}

	private void Update()
	{
		if (IsBoom)
		{
			// FSTime stays 0 for bombs removed at once, so only a started timer reaches the
			// negative branch that removes the bomb.
			if (FSTime > 0f)
			{
				FSTime -= Time.deltaTime;
			}
			else if (FSTime < 0f)
			{
				FSTime = 0f;
				GameChallenge.Instance().DelGameObject(gameObject);
			}
		}
		else if (FRB.IsSleeping())
		{
			FRB.WakeUp();
		}
	}

	public void Fire(int pDir, int pKind)
	{
		// Kinds other than 1 and 2 leave FKind and layer unchanged and only apply force.
		int power = -1;
		switch (pKind)
		{
		case 1:
			FKind = pKind;
			gameObject.layer = 16;
			break;
		case 2:
			FKind = pKind;
			gameObject.layer = 17;
			// The integer Range excludes its upper bound, so power is 0 to 6. It picks both the
			// sprite animation and the crop kind passed to Bucket.
			power = Random.Range(0, 7);
			GetComponent<PackedSprite>().PlayAnim(power);
			FPower = power;
			FObj = transform.Find("DelScore").gameObject;
			if (FObj)
			{
				// The digit sprites are preset and hidden until a power-6 bomb hits a bucket.
				FObj.transform.Find("Number_01").GetComponent<PackedSprite>().PlayAnim(2);
				FObj.transform.Find("Number_02").GetComponent<PackedSprite>().PlayAnim(9);
				FObj.SetActiveRecursively(false);
			}
			break;
		}
		Fire(pDir);
	}

	public void Fire(int pDir)
	{
		FDir = pDir;
		// Direction 0 pushes toward +x and 1 toward −x. Any other value applies no force.
		switch (FDir)
		{
		case 0:
			if (FKind == 2)
			{
				// Kind 2 uses a softer random push, x 50–169 and y 150–249.
				FRB.AddForce(Random.Range(50, 170), Random.Range(150, 250), 0f);
			}
			else
			{
				// Other kinds get a fixed sideways force of 250 and a lift of 250–349.
				FRB.AddForce(250f, Random.Range(250, 350), 0f);
			}
			break;
		case 1:
			if (FKind == 2)
			{
				FRB.AddForce(Random.Range(-50, -170), Random.Range(150, 250), 0f);
			}
			else
			{
				FRB.AddForce(-250f, Random.Range(250, 350), 0f);
			}
			break;
		}
	}

	public void Sleep()
	{
		FRB.Sleep();
	}

	public void WakeUp()
	{
		FRB.WakeUp();
	}
}
