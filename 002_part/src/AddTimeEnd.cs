/*
 * Deactivates its game object and every child when TimeEnd is called.
 */
using UnityEngine;

public class AddTimeEnd : MonoBehaviour
{
	private void TimeEnd()
	{
		gameObject.SetActiveRecursively(false);
	}
}
