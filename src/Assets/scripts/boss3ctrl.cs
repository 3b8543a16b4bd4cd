using Cinemachine;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class boss3ctrl : MonoBehaviour
{
    string monster_idle = "boss3 idle2", monster_run="boss3 idle2", monster_atk="boss3 atk", monster_atk2="boss3 atk2", monster_die = "boss3 die";
    public Vector2 scale;
    string status;

    Rigidbody2D rb;
    public Animator animator;
    public string current_state;
    public float start_pos;
    public GameObject bullet_pre;
    float bullet_force = 20;

    public float hp=300;
    public GameObject blood_pos;
    public GameObject self_hole_point;
    public Transform firepoint, firepoint1,firepoint2,firepoint3,firepoint4,firepoint5;
    public GameObject tp_point1, tp_point2, tp_point3;
    public GameObject particle_blood;
    public GameObject black_hole;
    public GameObject spawn_point,spawn_point2,spawn_point3;
    public GameObject blood, blood2, blood3;
    public GameObject big_blood;
    public GameObject sythe;
    public GameObject atk_collider;
    public GameObject hp_bg;
    public GameObject hp_bar;
    public AudioClip roar;
    public AudioClip splash;

    float blood_count;
    public GameObject player;

    float tp_count=0;
    float trigger_timer=0;
    float atk_timer=0;
    bool is_atk=false;
    bool player_dead = false;
    bool is_dead = false;
    float atk_count=0;
    bool atk_cd = false;
    float atk_cd_timer=0;

    Vector2 player_vector;
    Vector2 temp_vector;
    GameObject Sythe;
    Rigidbody2D sythe_rb;

    GameObject temp;
    float death_timer=0;
    // Start is called before the first frame update
    void Start()
    {
        scale = transform.localScale;
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
        hp_bg.SetActive(false);
        hp_bar.SetActive(false);
        status = "triggered";
        gameObject.tag = "monster";
    }
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state)
        {
            return;
        }
        animator.Play(new_state);
        current_state = new_state;
    }
    void FixedUpdate()
    {
        if(is_dead)
        {
            death_timer += 1;
        }
        if(death_timer>=98&&death_timer<=102)
        {
            Instantiate(black_hole, self_hole_point.transform.position, Quaternion.identity);
        }
        
        player_vector=new Vector2(gameObject.transform.position.x - player.transform.position.x,gameObject.transform.position.y - player.transform.position.y);
        if(tp_count==3)
        {
            tp_count = 0;
        }
        if(!is_dead)
        {
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(monster_idle);
            }
            if(status=="triggered")
            {
                trigger_timer++;
            }
            if(trigger_timer>25)
            {
                status = "move";
                hp_bg.SetActive(true);
                hp_bar.SetActive(true);
            }
            if (status == "move"&&!atk_cd)
            {
                if(!is_atk)
                {
                    ChangeAnimationState(monster_run);
                }
                if (gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(-2.5f, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.5f)
                {
                    rb.velocity = new Vector2(2.5f, rb.velocity.y);
                }
            }
            if( status=="move"&& atk_collider.GetComponent<trigger_collider_red>().triggered)
            {
                is_atk = true;
            }
            if(atk_count==6)
            {
                atk_count = 0;
            }
            
            if(atk_count==1||atk_count==3)
            {
                if (is_atk&&!atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk);
                    hp_bg.SetActive(true);
                    hp_bar.SetActive(true);
                    atk_timer +=1;
                }
                if(atk_timer==40)
                {
                    
                    Sythe=Instantiate(sythe, gameObject.transform.position, Quaternion.identity);
                    sythe_rb = Sythe.GetComponent<Rigidbody2D>();
                    sythe_rb.AddForce(-(player_vector).normalized * 90,ForceMode2D.Impulse);
                    temp_vector = player_vector;
                }
                if(atk_timer==80)
                {
                    sythe_rb.AddForce((temp_vector) * 90, ForceMode2D.Impulse);
                }
                if (atk_timer == 180)
                {
                    Destroy(Sythe);
                }
                
                if (atk_timer==200)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                if(atk_cd)
                {
                    atk_cd_timer++;
                    ChangeAnimationState(monster_idle);
                }
                if(atk_cd_timer==70)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    atk_count++;
                }
            }
            if (atk_count == 0)
            {
                if (is_atk&&!atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk2);
                    atk_timer += 1;
                }
                if (atk_timer >= 24&&atk_timer <=81&& atk_timer%4==0)
                {
                    GameObject hd;
                    hd = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);

                    GameObject b;
                    GameObject c;
                    GameObject d;
                    GameObject g;
                    GameObject i;
                    GameObject r;
                    GameObject s;
                    GameObject t;
                    GameObject x;
                    GameObject y;
                    GameObject z;
                    GameObject ad;
                    GameObject aas;
                    GameObject bg;
                    GameObject by;
                    GameObject cd;
                    GameObject ch;
                    b = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    c = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    d = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    g = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    i = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    r= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    s= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    t= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    x= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    y= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    z= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    ad= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    aas= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bg= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    by= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    cd= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    ch= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);

                    Rigidbody2D he = hd.GetComponent<Rigidbody2D>();
                    Rigidbody2D bo = b.GetComponent<Rigidbody2D>();
                    Rigidbody2D gn = c.GetComponent<Rigidbody2D>();
                    Rigidbody2D go = d.GetComponent<Rigidbody2D>();
                    Rigidbody2D gp = g.GetComponent<Rigidbody2D>();
                    Rigidbody2D gq = i.GetComponent<Rigidbody2D>();
                    Rigidbody2D gr = r.GetComponent<Rigidbody2D>();
                    Rigidbody2D gs = s.GetComponent<Rigidbody2D>();
                    Rigidbody2D gt = t.GetComponent<Rigidbody2D>();
                    Rigidbody2D gu = x.GetComponent<Rigidbody2D>();
                    Rigidbody2D gv = y.GetComponent<Rigidbody2D>();
                    Rigidbody2D gw = z.GetComponent<Rigidbody2D>();
                    Rigidbody2D gx = ad.GetComponent<Rigidbody2D>();
                    Rigidbody2D gy = aas.GetComponent<Rigidbody2D>();
                    Rigidbody2D gz = bg.GetComponent<Rigidbody2D>();
                    Rigidbody2D ha = by.GetComponent<Rigidbody2D>();
                    Rigidbody2D hb = cd.GetComponent<Rigidbody2D>();
                    Rigidbody2D hc = ch.GetComponent<Rigidbody2D>();
                    he.AddForce(firepoint.up * bullet_force*1.5f, ForceMode2D.Impulse);
                    bo.AddForce(firepoint2.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    gn.AddForce(firepoint3.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    go.AddForce(firepoint4.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    gp.AddForce(firepoint5.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    gq.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    gr.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    gs.AddForce(firepoint5.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    gt.AddForce(firepoint4.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    gu.AddForce(firepoint3.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    gv.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    gw.AddForce(firepoint2.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    gx.AddForce(firepoint2.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    gy.AddForce(firepoint3.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    gz.AddForce(firepoint4.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    ha.AddForce(firepoint5.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    hb.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    hc.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    Destroy(hd, 4);
                    Destroy(b, 4);
                    Destroy(c, 4);
                    Destroy(d, 4);
                    Destroy(g, 4);
                    Destroy(i, 4);
                    Destroy(r, 4);
                    Destroy(s, 4);
                    Destroy(t, 4);
                    Destroy(x, 4);
                    Destroy(y, 4);
                    Destroy(z, 4);
                    Destroy(ad, 4);
                    Destroy(aas, 4);
                    Destroy(bg, 4);
                    Destroy(by, 4);
                    Destroy(cd, 4);
                    Destroy(ch, 4);
                }
                if (atk_timer == 160)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                if (atk_cd)
                {
                    atk_cd_timer++;
                    ChangeAnimationState(monster_idle);
                }
                if (atk_cd_timer == 80)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    atk_count++;
                }
            }
            if(atk_count==2||atk_count==4)
            {
                if (is_atk && !atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk2);
                    atk_timer += 1;
                }
                if(atk_timer==30||atk_timer==50||atk_timer==70)
                {
                    Instantiate(black_hole, spawn_point.transform.position, Quaternion.identity);
                    Instantiate(black_hole, spawn_point2.transform.position, Quaternion.identity);
                    Instantiate(black_hole, spawn_point3.transform.position, Quaternion.identity);
                }
                if (atk_timer == 80)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                if (atk_cd)
                {
                    atk_cd_timer++;
                    ChangeAnimationState(monster_idle);
                }
                if (atk_cd_timer == 90)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    atk_count++;
                }
            }
            if(atk_count==5)
            {
                if (is_atk && !atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk2);
                    atk_timer += 1;
                }
                if(atk_timer==30)
                {
                    tp_count += 1;
                    if (tp_count == 1)
                        Instantiate(black_hole, tp_point1.transform.position, Quaternion.identity);
                    if (tp_count == 2)
                        Instantiate(black_hole, tp_point3.transform.position, Quaternion.identity);
                    if (tp_count == 3)
                        Instantiate(black_hole, tp_point2.transform.position, Quaternion.identity);
                    Instantiate(black_hole, self_hole_point.transform.position, Quaternion.identity);
                }
                if (atk_timer == 130)
                {
                    if (tp_count == 1)
                        gameObject.transform.position = tp_point1.transform.position;
                    if (tp_count == 2)
                        gameObject.transform.position = tp_point3.transform.position;
                    if (tp_count == 0)
                        gameObject.transform.position = tp_point2.transform.position;
                }
                if(atk_timer==140)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                if(atk_cd)
                {
                    atk_cd_timer++;
                    ChangeAnimationState(monster_idle);
                }
                if(atk_cd_timer==50)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    atk_count++;
                }
            }
            Vector3 Scaler = transform.localScale;
            if (rb.velocity.x < 0)
            {
                Scaler.x = scale.x;
            }
            if (rb.velocity.x > 0)
            {
                Scaler.x = -scale.x;
            }

            transform.localScale = Scaler;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "bullet" && status == "move"&&!is_dead)
        {
            hp--;
            GetComponent<AudioSource>().PlayOneShot(roar);
            rb.AddForce(transform.right * (transform.localScale.x * 100));
            foreach (ContactPoint2D hit in collision.contacts)
            {
                Vector2 contactPoint = hit.point;
                Instantiate(particle_blood, new Vector3(contactPoint.x, contactPoint.y, 0), Quaternion.identity);
                if (blood_count == 0)
                    temp=Instantiate(blood,new Vector3(contactPoint.x,contactPoint.y,0), Quaternion.identity);
                if (blood_count == 2)
                    temp=Instantiate(blood2, new Vector3(contactPoint.x, contactPoint.y, 0), Quaternion.identity);
                if (blood_count == 4)
                    temp=Instantiate(blood3, new Vector3(contactPoint.x, contactPoint.y, 0), Quaternion.identity);
            }
            if (transform.localScale.x < 0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
            }
            blood_count += 1;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon" && status == "move"&&!is_dead)
        {
            hp-=5;
            GetComponent<AudioSource>().PlayOneShot(splash);
            rb.AddForce(transform.right * (transform.localScale.x * 100));
            if (blood_count == 0)
                temp = Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
            if (blood_count == 2)
                temp = Instantiate(blood2, blood_pos.transform.position, Quaternion.identity);
            if (blood_count == 4)
                temp = Instantiate(blood3, blood_pos.transform.position, Quaternion.identity);
            if (transform.localScale.x < 0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
            }
            blood_count += 1;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        rb.AddForce(transform.up * -15* Time.fixedDeltaTime);
        if(hp<=0)
        {
            rb.velocity = new Vector2(0, 0);
            if(!is_dead)
            {
                ChangeAnimationState(monster_die);
            }
            is_dead = true;
            Destroy(Sythe);
            ChangeAnimationState(monster_die);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            hp_bg.SetActive(false);
            hp_bar.SetActive(false);
        }
        if (death_timer >= 200)
        {
            Destroy(gameObject);
        }    
    }
}
