/*
 * A singleton that shakes a Cinemachine virtual camera by setting its Perlin noise amplitude, then
 * resets the amplitude to zero once a countdown expires.
 */
using UnityEngine;
using Cinemachine;
public class camera_shake : MonoBehaviour
{
    CinemachineVirtualCamera CinemachineVirtualCamera;
    float shake_timer;
    /// <summary>
    /// Holds the instance most recently set in Awake; callers use it to trigger shakes.
    /// </summary>
    public static camera_shake Instance { get;private set; }
    private void Awake()
    {
        Instance = this;
        CinemachineVirtualCamera = GetComponent<CinemachineVirtualCamera>();
    }

    // intensity is the amount of shake, time is the duration
    public void shake_camera(float intensity, float time)
    {
        CinemachineVirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain = intensity;
        shake_timer = time;
    }
    private void Update()
    {
        if(shake_timer > 0)
        {
            shake_timer -= Time.deltaTime;
            // The amplitude resets only on the frame the timer crosses zero; a new shake_camera
            // call restarts both the timer and the amplitude.
            if(shake_timer <= 0)
            {
                CinemachineBasicMultiChannelPerlin cinemachineBasicMultichannelPerlin = CinemachineVirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
                cinemachineBasicMultichannelPerlin.m_AmplitudeGain = 0;
            }
        }
    }
}
