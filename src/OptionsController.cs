/*
 * Loads the three saved volume levels into sliders and writes them back to PlayerPrefs when Save
 * is pressed. Back leaves the scene without saving.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class OptionsController : MonoBehaviour
{
    [SerializeField] private Slider MasterSlider;
    [SerializeField] private Slider MusicSlider;
    [SerializeField] private Slider EffectsSlider;
    public Button backButton;
    public Button saveButton;

    // Start is called before the first frame update
    void Start()
    {
        // A missing key falls back to 0.8, so on a first run all three sliders start at that
        // level.
        MasterSlider.value = PlayerPrefs.HasKey("MasterVolume") ? PlayerPrefs.GetFloat("MasterVolume") : 0.8f;
        MusicSlider.value = PlayerPrefs.HasKey("MusicVolume") ? PlayerPrefs.GetFloat("MusicVolume") : 0.8f;
        EffectsSlider.value = PlayerPrefs.HasKey("EffectsVolume") ? PlayerPrefs.GetFloat("EffectsVolume") : 0.8f;

        backButton.onClick.AddListener(OnClickBack);
        saveButton.onClick.AddListener(OnClickSave);
    }

    private void OnClickBack()
    {
        SceneManager.LoadScene(1); // TitleScene
    }

    private void OnClickSave()
    {
        PlayerPrefs.SetFloat("MasterVolume", MasterSlider.value);
        PlayerPrefs.SetFloat("MusicVolume", MusicSlider.value);
        PlayerPrefs.SetFloat("EffectsVolume", EffectsSlider.value);
        // Flushes the new values to disk at once instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

}
