/*
 * On Awake, turns two object sets on or off depending on whether today's local date has passed a
 * fixed cutoff.
 */
using System;
using UnityEngine;

public class ActivateWithDate : MonoBehaviour
{

	private static DateTime END_DATE = new DateTime(2017, 09, 04);

	public DateTime date;

	public GameObject[] hideTheseObjects;
	public GameObject[] showTheseObjectsInstead;

	void Awake()
	{
		ChangeContent ();
	}


	void ChangeContent()
	{
		Debug.LogWarning ("change Content");

		// Inclusive: this is true on the cutoff day too, because Today carries no time of day.
		bool oldEnough = DateTime.Today <= END_DATE;

		foreach (var obj in hideTheseObjects)
		{
			obj.SetActive (!oldEnough);
		}

		foreach (var obj in showTheseObjectsInstead)
		{
			obj.SetActive (oldEnough);
		}
	}
}
