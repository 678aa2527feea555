/*
 * Shows the closed-eyes image for one second of game time in a coroutine, then hides it and calls
 * the callback with true.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EyeBlink : MonoBehaviour
{
    public Image closedEyes;

    public void OpenEyes(System.Action<bool> onOpened)
    {
        StartCoroutine(Open(onOpened));
    }

    private IEnumerator Open(System.Action<bool> onOpened)
    {
        closedEyes.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        closedEyes.gameObject.SetActive(false);
        onOpened(true);
    }
}
