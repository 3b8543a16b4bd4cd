/*
 * Points the attached virtual camera's Follow target at the object found by name, then checks
 * again on each physics step so that a different object under that name is picked up.
 */
using Cinemachine;
using UnityEngine;

public class cinemachine_shit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        CinemachineVirtualCamera virtualCamera = GetComponent<CinemachineVirtualCamera>();                
        virtualCamera.Follow = GameObject.Find("新玩家").transform;

    }

    void FixedUpdate()
    {
        CinemachineVirtualCamera virtualCamera = GetComponent<CinemachineVirtualCamera>();
        if(virtualCamera.Follow != GameObject.Find("新玩家").transform)
        {
            virtualCamera.Follow = GameObject.Find("新玩家").transform;
        }
    }
    void Update()
    {
        
    }
}
