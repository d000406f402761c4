/*
 * Each time the object is enabled, fills a UI Text on this object or a child with the localized
 * string for textID; an empty or null ID is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextIDHelper : MonoBehaviour
{
	public string textID;
	
	void OnEnable() 
	{
		if (textID == null || textID == string.Empty)
		{
			return;
		}

		Text uiText = FindUIText();

		if (uiText != null)
		{	
			uiText.text = Language.GetText(textID);
		}
	}

	private Text FindUIText()
	{
		Text uiText = GetComponentInChildren<Text>();
		if (uiText == null)
		{
			uiText = GetComponent<Text>();
		}
		return uiText;
	}
}
