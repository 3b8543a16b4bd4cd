/*
 * Swaps the folder object for the CG object when showCG is called, and swaps them back on any
 * frame the left mouse button is held.
 */
using UnityEngine;

public class show_CG : MonoBehaviour
{
    public GameObject CG;
    public GameObject folder;
    private bool is_show ;
    // Start is called before the first frame update
    void Start()
    {
        CG.SetActive(false);
    }

    public void showCG()
    {
        // The is_show guard means repeat calls while the CG is showing do nothing.
        if(is_show == false){
            CG.SetActive(true);
            folder.SetActive(false);
            is_show = true;
        }
        
    }
    void Update()
    {
        if (is_show == true && Input.GetMouseButton(0))
        {
            CG.SetActive(false);
            folder.SetActive(true);
            is_show = false;
        }
        
    }
}
