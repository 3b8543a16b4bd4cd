/*
 * Shows a picture and dialogue while the Player is inside this object's trigger. Entering sets
 * can_talk. Update then freezes time, shows canvas and pic, and advances index on each left click
 * through the text array for the saved language. Reaching the end of that array restores time and
 * hides the UI. Leaving the trigger does the same and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class 看图说话 : MonoBehaviour
{
    public string[] texts_Chinese;
    public string[] texts_English;
    public string[] texts_Japanese;
    public Text textbox;
    public GameObject canvas;
    public GameObject pic;

    public string language;
    bool is_talking;
    public int index;
    bool can_talk;
    // Start is called before the first frame update
    void Start()
    {
        canvas.SetActive(false);
        pic.SetActive(false);
        language_data data = save_system.load_Language();
        language = data.language;
    }

    // Update is called once per frame
    void Update()
    {
        // is_talking keeps this block from repeating every frame. Because can_talk is cleared when
        // the text ends, the dialogue does not restart until another trigger entry.
        if (can_talk && !is_talking)
        {
            Time.timeScale = 0;
            canvas.SetActive(true);
            pic.SetActive(true);
            is_talking = true;
        }

        // Clicks still register while Time.timeScale is 0, because Update keeps running.
        if (is_talking && Input.GetMouseButtonDown(0))
        {
            index++;
        }

        if (language == "Chinese") {
            if (index < texts_Chinese.Length) textbox.text = texts_Chinese[index];
            // Only an exact match ends the dialogue. With three lines, clicks move index 0→1→2→3,
            // and at 3 the text stays, the UI hides and index returns to 0.
            if (index == texts_Chinese.Length)
            {
                can_talk = false;
                Time.timeScale = 1;
                is_talking = false;
                canvas.SetActive(false);
                pic.SetActive(false);
                index = 0;
            }
        }

        if (language == "English")
        {
            if (index < texts_English.Length) textbox.text = texts_English[index];
            if (index == texts_English.Length)
            {
                can_talk = false;
                Time.timeScale = 1;
                is_talking = false;
                canvas.SetActive(false);
                pic.SetActive(false);
                index = 0;
            }
        }

        if (language == "Japanese")
        {
            if (index < texts_Japanese.Length) textbox.text = texts_Japanese[index];
            if (index == texts_Japanese.Length)
            {
                can_talk = false;
                Time.timeScale = 1;
                is_talking = false;
                canvas.SetActive(false);
                pic.SetActive(false);
                index = 0;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            can_talk = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            can_talk = false;
            // Time is resumed only if the dialogue had frozen it.
            if (Time.timeScale == 0) Time.timeScale = 1;
            is_talking = false;
            canvas.SetActive(false);
            pic.SetActive(false);
            index = 0;
            Destroy(this.gameObject);
        }
    }
}
