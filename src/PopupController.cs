using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupController : MonoBehaviour {
    [SerializeField] private Image popupImage;
    [SerializeField] private float showSeconds = 2f;

    private int shown;

    public void ShowPowerupPopup(Sprite sprite) {
        StartCoroutine(Show(sprite));
    }

    private IEnumerator Show(Sprite sprite) {
        popupImage.sprite = sprite;
        popupImage.gameObject.SetActive(true);
        shown++;
        yield return new WaitForSeconds(showSeconds);
        // Only the latest popup hides the image, so an earlier timer does not cut a newer one short.
        if (--shown == 0) {
            popupImage.gameObject.SetActive(false);
        }
    }
}
