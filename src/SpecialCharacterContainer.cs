/*
 * Marks a scene object with the room id it stands for.
 */
using UnityEngine;

public class SpecialCharacterContainer : MonoBehaviour
{
	public string id;
}
