/*
 * Deactivates its own GameObject autoDisableAfter seconds after every enable, restarting the timer
 * each time it is re-enabled.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ElectricShockwave : MonoBehaviour {

	public float autoDisableAfter = 2f; //pravi da se disable posle neko vreme
	
	void OnEnable() {
		StartCoroutine (DeactivateCoroutine (autoDisableAfter));
	}

	public IEnumerator DeactivateCoroutine(float t)
	{
		yield return new WaitForSeconds(t);
		gameObject.SetActive(false);
	}
}
