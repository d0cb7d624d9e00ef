/*
 * Shows a platform-specific start prompt in the attached Text. Only Android and iPhone get the
 * mobile text, and every other platform gets the desktop text.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartHint : MonoBehaviour {
	[SerializeField]
	private string mobileText = "Tap to play";
	[SerializeField]
	private string desktopText = "Press space to play";

	// Start is called before the first frame update
	void Start() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			GetComponent<Text>().text = mobileText;
		}
		else {
			GetComponent<Text>().text = desktopText;
		}
	}
}
