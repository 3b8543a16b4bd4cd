/*
 * Two-layer player health bar on a 6-point scale. Update polls the player's HP, and on any change
 * it starts a coroutine that drains the front HP image first. That coroutine then starts a second
 * one to drain the white bar behind it, so the lost amount shows briefly as a white strip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class 新恐夜症HP : MonoBehaviour
{
    private GameObject player;
    private float max_HP = 6;

    public Image HP;

    public Image whiteBar;

    private float cur_HP;
    private float prev_HP;

    private float fillSpeed = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("新玩家");
        // cur_HP is still 0 here, so both bars start empty until the first Update reads the real
        // HP.
        UpdateHealthBar();
    }
    // Update is called once per frame
    void Update()
    {
        float newHP = player.GetComponent<新玩家ctrl>().HP;

        if (cur_HP != newHP) // Check if a change occurred
        {
            prev_HP = cur_HP; // Store the previous HP value

            cur_HP = newHP; // Update the current HP value

            // A new coroutine starts on every change and earlier ones keep running.
            StartCoroutine(UpdateHealthBarSmoothly()); // Trigger the smooth fill coroutine
        }
    }
    void UpdateHealthBar()
    {
        HP.fillAmount = cur_HP / max_HP;
        whiteBar.fillAmount = cur_HP / max_HP;
    }

    /// <summary>
    /// Only lowers the fill. If HP rises, the loop is skipped and the bar snaps straight to the new
    /// level.
    /// </summary>
    IEnumerator UpdateHealthBarSmoothly()
    {
        float targetFillAmount = cur_HP / max_HP;
        float currentFillAmount = HP.fillAmount;

        // fillSpeed is in fill fraction per second, so a 6→5 drop (1.0 to about 0.833) drains in
        // about a third of a second.
        while (currentFillAmount > targetFillAmount)
        {
            currentFillAmount -= fillSpeed * Time.deltaTime;
            HP.fillAmount = currentFillAmount;
            // For a drop from 6 to 5 at fill 0.9, t = (5−0.9)/(5−6) = −4.1. Lerp clamps this to 0,
            // so the white bar holds at the old level while the front bar drains.
            whiteBar.fillAmount = Mathf.Lerp(prev_HP / max_HP, targetFillAmount, (cur_HP - currentFillAmount) / (cur_HP - prev_HP));
            yield return null;
        }

        HP.fillAmount = targetFillAmount;
        // The white bar starts catching up only after the front bar has reached its target.
        StartCoroutine(UpdateWhiteBarSmoothly());
    }

    IEnumerator UpdateWhiteBarSmoothly()
    {
        float targetFillAmount = HP.fillAmount;
        float currentFillAmount = whiteBar.fillAmount;

        while (currentFillAmount > targetFillAmount)
        {
            currentFillAmount -= fillSpeed * Time.deltaTime;
            whiteBar.fillAmount = currentFillAmount;
            yield return null;
        }

        whiteBar.fillAmount = targetFillAmount;
    }
}
