/*
 * Wires the back button in Start so the credits screen reloads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreditsController : MonoBehaviour
{
    public Button backButton;

    void Start()
    {
        backButton.onClick.AddListener(OnClickBack);
    }

    // ----- Button Event Handlers ---------

    private void OnClickBack()
    {
        SceneManager.LoadScene(1); // TitleScene
    }
}
