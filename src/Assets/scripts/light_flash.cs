/*
 * Runs a looping light sequence counted in FixedUpdate steps. Four lights switch on one by one
 * every 3 steps, stay on for a random time, then switch off in reverse order before the counter
 * restarts. For example, with a roll of 20, light4 goes off at step 20 and light1 at step 26, and
 * the cycle resets at step 28.
 */
using UnityEngine;

public class light_flash : MonoBehaviour
{

    public GameObject light1;
    public GameObject light2;
    public GameObject light3;
    public GameObject light4;

    float timer;
    int randomNumber;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        timer += 1;

        if(timer == 1)
        {
            // A new off-time is rolled at the start of each cycle. Its minimum of 20 always falls
            // after the last light turns on at step 12.
            randomNumber = GenerateRandomNumber(20, 160);
        }

        if(timer == 3)
        {
            light1.SetActive(true);
        }
        if (timer == 6)
        {
            light2.SetActive(true);
        }
        if (timer == 9)
        {
            light3.SetActive(true);
        }
        if (timer == 12)
        {
            light4.SetActive(true);
        }

        if(timer == randomNumber)
        {
            light4.SetActive(false);
        }

        if (timer == randomNumber+2)
        {
            light3.SetActive(false);
        }

        if (timer == randomNumber+4)
        {
            light2.SetActive(false);
        }

        if (timer == randomNumber+6)
        {
            light1.SetActive(false);
        }

        if(timer == randomNumber + 8)
        {

            timer = 0;
        }
    }

    int GenerateRandomNumber(int min, int max)
    {
        // Random.Range with int arguments excludes its upper bound, so max + 1 makes 160 a
        // possible result.
        int randomNumber = Random.Range(min, max + 1); // 使用Random.Range函数生成一个范围内的随机数
        return randomNumber;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
