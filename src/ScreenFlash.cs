/*
 * Flashes a damage overlay by showing the image for a tenth of a second. Each hit starts its own
 * coroutine, so the earliest one to finish hides the image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFlash : MonoBehaviour
{
    public Image image;

    public void TakeDamage()
    {
        StartCoroutine(ShowAndHide());
    }

    private IEnumerator ShowAndHide()
    {
        image.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        image.gameObject.SetActive(false);
    }

}
