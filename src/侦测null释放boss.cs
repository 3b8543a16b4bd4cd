using UnityEngine;

public class 侦测null释放boss : MonoBehaviour

{
    public GameObject npc;
    public GameObject boss;
    // Start is called before the first frame update
    void Start()
    {
        boss.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Once npc is destroyed, the boss is activated, and again on every later frame.
        if (npc == null) { boss.SetActive(true); }
    }
}
