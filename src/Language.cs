/*
 * At Start, replaces the attached Image's sprite with englishSprite unless the system language is
 * Japanese.
 */
using UnityEngine;
using UnityEngine.UI;

public class Language : MonoBehaviour {
	public Sprite englishSprite;
	void Start() {
		if(!isJp()){
			Image img = GetComponent<Image>();
			img.sprite = englishSprite;
		}
	}
	
	public static bool isJp(){
		return Application.systemLanguage == SystemLanguage.Japanese;
	}
}
