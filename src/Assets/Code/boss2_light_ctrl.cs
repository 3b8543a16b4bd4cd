/*
 * Once the trigger_collider_red component on trigger_collider reports triggered, a counter
 * advanced each physics step plays a fixed sequence: the four lights switch on one by one, the
 * weapon appears briefly, then the lights switch off and the sequence resets. The triggered flag
 * is read again on every step, so while it stays true the sequence restarts right after each
 * reset.
 */
using UnityEngine;

public class boss2_light_ctrl : MonoBehaviour
{
    public GameObject light1;
    public GameObject light2;
    public GameObject light3;
    public GameObject light4;
    public GameObject weapon;
    public GameObject trigger_collider;
    bool is_trigger;
    /// <summary>
    /// Counts FixedUpdate steps, not seconds; it only moves in whole steps from 0, so the exact
    /// equality checks below each match once per run.
    /// </summary>
    float timer;
    private void Start()
    {
        light1.SetActive(false);
        light2.SetActive(false);
        light3.SetActive(false);
        light4.SetActive(false);
        weapon.SetActive(false);
    }
    private void FixedUpdate()
    {
        if (trigger_collider.GetComponent<trigger_collider_red>().triggered)
        {
            is_trigger = true;
        }
        if (is_trigger)
        {
            timer++;
        }
        if (timer==10)
        {
            light1.SetActive(true);
        }
        if (timer == 25)
        {
            light2.SetActive(true);
        }
        if (timer == 40)
        {
            light3.SetActive(true);
        }
        if (timer == 55)
        {
            light4.SetActive(true);
            // The weapon stays active from step 55 until step 60, which is five physics steps.
            weapon.SetActive(true);
        }
        if (timer == 60)
        {
            weapon.SetActive(false);
        }
        if (timer == 70)
        {
            light4.SetActive(false);
        }
        if (timer == 75)
        {
            light1.SetActive(false);
        }
        if (timer == 80)
        {
            light2.SetActive(false);
        }
        if (timer == 85)
        {
            light3.SetActive(false);
        }
        if (timer == 95)
        {
            // If the trigger still reports true on the next step, is_trigger is set again and the
            // sequence restarts.
            is_trigger = false;
            timer = 0;
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
