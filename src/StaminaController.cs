/*
 * Drains stamina each frame while the sprint input is held and refills it otherwise. The value is
 * clamped to the range 0 to maxStamina and shown on a slider. Jump takes a flat cost.
 */
using UnityEngine;
using UnityEngine.UI;
using StarterAssets;

public class StaminaController : MonoBehaviour
{
    public Slider staminaSlider;
    public float maxStamina = 100;
    public float currentStamina = 100;
    public float regenRate = 20;
    public float consumptionRate = 25;

    private StarterAssetsInputs starterAssetsInputs;
    private FirstPersonController firstPersonController;

    void Start()
    {
        // Overrides any inspector value so that play starts with a full bar.
        currentStamina = maxStamina;
        starterAssetsInputs = GetComponent<StarterAssetsInputs>();
        firstPersonController = GetComponent<FirstPersonController>();
    }

    void Update()
    {
        if (starterAssetsInputs.sprint)
        {
            Sprint();
        }
        else
        {
            Regen();
        }

        currentStamina = currentStamina < 0 ? 0 : (currentStamina > maxStamina ? maxStamina : currentStamina);

        staminaSlider.value = currentStamina;
    }

    void Sprint()
    {
        if (currentStamina <= 0)
            return;
        // Drains consumptionRate per second; at 25 per second a full bar of 100 empties in 4
        // seconds.
        currentStamina = Mathf.MoveTowards(currentStamina, 0, Time.deltaTime * consumptionRate);
    }

    public void Jump()
    {
        // A jump needs a full consumptionRate left; with 20 of 25 remaining, the jump costs
        // nothing.
        if (currentStamina < consumptionRate)
            return;
        currentStamina -= consumptionRate; 
    }

    void Regen()
    {
        if (currentStamina >= maxStamina)
            return;
        // At 20 per second, refilling from 0 to 100 takes 5 seconds.
        currentStamina = Mathf.MoveTowards(currentStamina, maxStamina, Time.deltaTime * regenRate);
    }
}
