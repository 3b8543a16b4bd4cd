/*
 * Runs the player's two guns. Gun 1 fires single bullets while the left button is held, and gun 2
 * fires a spread of pellets with a long cooldown. Update reads one-shot input (empty click, reload
 * start, switching with keys 1 and 2) and shows the matching gun model. FixedUpdate paces shots
 * and reloads in fixed steps, not seconds. Both guns share is_reloading and reload_timer, but each
 * has its own magazine and reserve.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class shooting : MonoBehaviour
{
    public Transform firepoint;
    public Transform firepoint2;
    public Transform firepoint3;
    public Transform firepoint4;
    public Transform firepoint5;
    public Transform shell_point;
    public GameObject bullet_pre;
    public GameObject gun1;
    public GameObject gun2;
    private bool is_reloading;
    /// <summary>
    /// Only 1 or 2 enables firing and reloading; any other loaded value leaves both idle until a
    /// number key is pressed.
    /// </summary>
    public float gun_number=1 ;
    public AudioClip gun;
    public AudioClip reload;
    public AudioClip empty;
    float bullet_force=30f;
    public GameObject Shell;
    /// <summary>
    /// Counts down from 60 while reloading, so a reload finishes on the 60th fixed step; it then
    /// resets to 60.
    /// </summary>
    float reload_timer=60;
    bool is_elevator;
    public float ammo = 28;
    public float ammo2 = 8;
    public float total_ammo = 100;
    public float total_ammo2 = 32;
    // Start is called before the first frame update
    void Start()
    {
        gun2.SetActive(false);
        // is_elevator blocks firing for the whole elevator scene; reloading and switching still
        // work.
        if(SceneManager.GetActiveScene().name == "elevator inside"){
            is_elevator = true;
        }
        // The room scene refills both magazines and raises the reserves to at least 100 and 32,
        // without lowering larger values, and keeps the Inspector gun_number. Other scenes restore
        // all five values from the saved ammo data.
        if (SceneManager.GetActiveScene().name == "room")
        {
            ammo = 28;
            if(total_ammo < 100)
                total_ammo = 100;

            ammo2 = 8;
            if(total_ammo2 < 32)
                total_ammo2 = 32;
        }
        else
        {
            ammo_data data = save_system.load_ammo();
            ammo = data.ammo;
            ammo2 = data.ammo2;
            total_ammo = data.total_ammo;
            total_ammo2 = data.total_ammo2;
            gun_number = data.gun_number;
        }
    }
/// <summary>
/// Counts fixed steps while gun 1's button is held. Because it resets to 3 on release, the first
/// held step makes it 4 and fires at once.
/// </summary>
float timer=3;
    // Update is called once per frame
    void Update()
    {
        if (gun_number ==1)//deAGLE
        {
            gun1.SetActive(true);
            gun2.SetActive(false);
            // Plays once per press, and only when the magazine is empty and no reload is underway.
            if (Input.GetMouseButtonDown(0) && ammo == 0 && !is_reloading){
                GetComponent<AudioSource>().PlayOneShot(empty);
            }
            if (Input.GetMouseButtonUp(0)){
                
                timer=3;
            }
            if (Input.GetKeyDown(KeyCode.R)&& total_ammo>0 && !is_reloading)
            {
                is_reloading = true;
                GetComponent<AudioSource>().PlayOneShot(reload);
            }

        }
        if(gun_number == 2){//SHOTGUN
            gun1.SetActive(false);
            gun2.SetActive(true);
             if (Input.GetMouseButtonDown(0) && ammo2 == 0 && !is_reloading){
                GetComponent<AudioSource>().PlayOneShot(empty);
            }
             if (Input.GetMouseButtonUp(0)){
                
                timer=3;
            }
            if (Input.GetKeyDown(KeyCode.R)&& total_ammo2 > 0 && !is_reloading)
            {
                is_reloading = true;
                GetComponent<AudioSource>().PlayOneShot(reload);
            }

        }
        // Switching guns cancels a reload in progress, so no rounds move; pressing the key for the
        // gun already held does nothing.
        if(Input.GetKeyDown(KeyCode.Alpha1) && gun_number != 1){
            gun_number = 1 ;
            is_reloading = false;
            reload_timer = 60;
        }
        if(Input.GetKeyDown(KeyCode.Alpha2) && gun_number != 2){
            gun_number = 2 ;
            is_reloading = false;
            reload_timer = 60;
        }

            
        
    }
       
    float shotgun_timer;
    private void FixedUpdate() {
        if (gun_number == 1)
        {
            if (Input.GetMouseButton(0) && !is_elevator)
            {
                timer++;
                // Fires on multiples of 4, so from 3 it fires at 4, 8, 12 and so on. Steps with an
                // empty magazine or a reload still advance the timer.
                if(timer % 4 == 0 && ammo > 0 && !is_reloading){
                    shoot();
                    ammo--;
                }
                
            }
            if (is_reloading)
            {
                reload_timer--;
            }
            // The refill moves only the gap. With 10 loaded and 100 in reserve, 18 move, leaving
            // 28 and 82. With only 5 in reserve, the result is 15 and 0.
            if (reload_timer == 0)
            {
                is_reloading = false;
                if(total_ammo >= 28 - ammo){
                    total_ammo -= 28 - ammo;
                    ammo = 28;
                }
                else{
                    ammo += total_ammo;
                    total_ammo = 0;
                }
                reload_timer = 60;
            }
        }
        if(gun_number == 2){
            // This grows on every step while gun 2 is selected, whether or not the button is down,
            // so a shot is ready once 45 steps have passed since the last one.
            shotgun_timer ++;
            if(Input.GetMouseButton(0) && !is_elevator && shotgun_timer >= 45 && ammo2 > 0 && !is_reloading){
                    shoot2();
                    ammo2 --;
                    shotgun_timer = 0;
                }
            if(is_reloading){
                reload_timer--;
            }
            if (reload_timer == 0){
                is_reloading = false;
                if(total_ammo2 >= 8 - ammo2){
                    total_ammo2 -= 8 - ammo2;
                    ammo2 = 8;
                }
                else{
                    ammo2 += total_ammo2;
                    total_ammo2 = 0;
                }
                reload_timer = 60;
            }
        }
    }

    /// <summary>
    /// Spawns one bullet pushed along firepoint's up axis with an impulse of 30 and removes it
    /// after 0.5 s. The shell flies up and away from the facing side: a positive x scale sends it
    /// left, a negative one sends it right, and a zero scale keeps the prefab velocity.
    /// </summary>
    void shoot()
    {
        GameObject bullet = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        bullet.GetComponent<Rigidbody2D>().AddForce(firepoint.up * bullet_force,ForceMode2D.Impulse);
        GetComponent<AudioSource>().PlayOneShot(gun);
        Destroy(bullet, 0.5f);

        GameObject shell = Instantiate(Shell,shell_point.position,Quaternion.identity);
        if(transform.localScale.x > 0){
            shell.GetComponent<Rigidbody2D>().velocity = new Vector2(-2.5f, 3);
        }
        if(transform.localScale.x < 0){
            shell.GetComponent<Rigidbody2D>().velocity = new Vector2(2.5f, 3);
        }
        Destroy(shell,5.0f);

    }
    /// <summary>
    /// Spawns 18 pellets at firepoint and gives each an impulse of 45 (30 × 1.5) along one of five
    /// firepoints' up axes. firepoint takes six pellets and firepoint2 through firepoint5 take
    /// three each, so the spread's shape comes from how those transforms are angled.
    /// </summary>
    void shoot2()
    {
        GameObject bullet = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet1 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet2 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet3 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet4 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);

        GameObject bullet5 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet6 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet7 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet8 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet9 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);

        GameObject bullet10 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet11 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet12 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet13 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet14 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);

        GameObject bullet15 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet16 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        GameObject bullet17 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);


        Rigidbody2D bullet_rb = bullet.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet1_rb = bullet1.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet2_rb = bullet2.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet3_rb = bullet3.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet4_rb = bullet4.GetComponent<Rigidbody2D>();

        Rigidbody2D bullet5_rb = bullet5.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet6_rb = bullet6.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet7_rb = bullet7.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet8_rb = bullet8.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet9_rb = bullet9.GetComponent<Rigidbody2D>();

        Rigidbody2D bullet10_rb = bullet10.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet11_rb = bullet11.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet12_rb = bullet12.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet13_rb = bullet13.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet14_rb = bullet14.GetComponent<Rigidbody2D>();

        Rigidbody2D bullet15_rb = bullet15.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet16_rb = bullet16.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet17_rb = bullet17.GetComponent<Rigidbody2D>();


        bullet_rb.AddForce(firepoint.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet1_rb.AddForce(firepoint2.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet2_rb.AddForce(firepoint3.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet3_rb.AddForce(firepoint4.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet4_rb.AddForce(firepoint5.up * bullet_force * 1.5f,ForceMode2D.Impulse);

        bullet5_rb.AddForce(firepoint.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet6_rb.AddForce(firepoint.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet7_rb.AddForce(firepoint5.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet8_rb.AddForce(firepoint4.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet9_rb.AddForce(firepoint3.up * bullet_force * 1.5f,ForceMode2D.Impulse);

        bullet10_rb.AddForce(firepoint.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet11_rb.AddForce(firepoint2.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet12_rb.AddForce(firepoint2.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet13_rb.AddForce(firepoint3.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet14_rb.AddForce(firepoint4.up * bullet_force * 1.5f,ForceMode2D.Impulse);

        bullet15_rb.AddForce(firepoint5.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet16_rb.AddForce(firepoint.up * bullet_force * 1.5f,ForceMode2D.Impulse);
        bullet17_rb.AddForce(firepoint.up * bullet_force * 1.5f,ForceMode2D.Impulse);




        GetComponent<AudioSource>().PlayOneShot(gun);
        // Pellets last 0.15 s, against 0.5 s for a single bullet, which limits the spread's reach.
        Destroy(bullet, 0.15f);
        Destroy(bullet1, 0.15f);
        Destroy(bullet2, 0.15f);
        Destroy(bullet3, 0.15f);
        Destroy(bullet4, 0.15f);

        Destroy(bullet5, 0.15f);
        Destroy(bullet6, 0.15f);
        Destroy(bullet7, 0.15f);
        Destroy(bullet8, 0.15f);
        Destroy(bullet9, 0.15f);

        Destroy(bullet10, 0.15f);
        Destroy(bullet11, 0.15f);
        Destroy(bullet12, 0.15f);
        Destroy(bullet13, 0.15f);
        Destroy(bullet14, 0.15f);

        Destroy(bullet15, 0.15f);
        Destroy(bullet16, 0.15f);
        Destroy(bullet17, 0.15f);



        // Ejects one shell per spread, by the same facing rule as shoot.
        GameObject shell = Instantiate(Shell,shell_point.position,Quaternion.identity);
        if(transform.localScale.x > 0){
            shell.GetComponent<Rigidbody2D>().velocity = new Vector2(-2.5f, 3);
        }
        if(transform.localScale.x < 0){
            shell.GetComponent<Rigidbody2D>().velocity = new Vector2(2.5f, 3);
        }
        Destroy(shell,5.0f);

    }
}
