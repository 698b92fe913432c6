/*
 * Controls the player ship: clamped arrow-key movement, a two-barrel shot on Space, and a held
 * Left Shift ultimate that drains a refilling meter. It also handles pausing with P. Each frame it
 * reads the shared life counter srca, which enemy scripts decrement. It then enables heart
 * Animators to match and, at zero lives, starts a single slow-motion death sequence that loads
 * Gameover.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
public class Player : MonoBehaviour
{
    public float playerSpeed = 5f;
    public GameObject bullet;
    public GameObject bullet2;
    public Transform parent;
    public AudioSource audioS;
    public AudioClip heart;
    public AudioClip explosion;
    public AudioClip bullets;
    public GameObject pausePanel;
    public Animator srce1;
    public Animator srce2;
    public Animator srce3;
    public Image progressBar;
    public float ultiFill;
    public bool isUltiReady;
    private Vector3 screen;
    private Vector3 viewPos;
    private float objectWidth;
    private float objectHeight;
    /// <summary>
    /// This holds the lives shared with the enemy scripts. Start resets it to 3.
    /// </summary>
    public static int srca;
    private bool isPaused;
    /// <summary>
    /// This stops the death coroutine from starting again on later frames while it waits.
    /// </summary>
    private bool isDead;
    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1f;
        isPaused = false;
        pausePanel.SetActive(isPaused);
        srca = 3;
        isDead = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Readiness is checked before refilling, so the flag turns on one frame after the meter
        // first reaches 1.
        if (isUltiReady == false && ultiFill >= 1f)
        {
            ultiFill = 1f;
            isUltiReady = true;
        }

        // The meter refills at 0.2 per scaled second, so an empty meter takes five seconds and
        // does not refill while paused.
        ultiFill += 0.2f * Time.deltaTime;
        if (ultiFill >= 1f)
        {
            ultiFill = 1f;
        }
        progressBar.fillAmount = ultiFill;
        var xMovementPlayer = Input.GetAxis("Horizontal") * Time.deltaTime * playerSpeed;
        var yMovementPlayer = Input.GetAxis("Vertical") * Time.deltaTime * playerSpeed;

        transform.Translate(xMovementPlayer, yMovementPlayer, 0);

        // Keeps the player inside x -8.2..8.2 and y -3..5.2, and forces z to 0.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -8.2f, 8.2f), Mathf.Clamp(transform.position.y, -3f, 5.2f), 0);

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Fires one bullet from child 1 at once and a second from child 2 0.05 s later.
            Bullet1Shoot(bullet);
            StartCoroutine(Bullet2Shoot(bullet));
            audioS.PlayOneShot(bullets);
        }

        // While ready and held, this fires every frame and drains 2 per second, so a full meter
        // lasts half a second. At zero, firing stops until the meter refills to 1.
        if (Input.GetKey(KeyCode.LeftShift) && isUltiReady == true && ultiFill > 0)
        {
            
            Bullet1Shoot(bullet2);
            StartCoroutine(Bullet2Shoot(bullet2));
            
            audioS.PlayOneShot(bullets);
           
            ultiFill -= 2f * Time.deltaTime;
            if(ultiFill <= 0)
            {
                isUltiReady = false;
            }
        }

        if(Input.GetKeyDown(KeyCode.P))
        {
            if (isPaused == false)
            {
                isPaused = true;
                // A time scale of 0 halts deltaTime movement, spawning and refill, but input is
                // still read, so P can unpause.
                Time.timeScale = 0f;
                pausePanel.SetActive(isPaused);
            }
            else
            {
                isPaused = false;
                Time.timeScale = 1f;
                pausePanel.SetActive(isPaused);
            }
            
        }

        // Each lost life enables one more heart Animator. Values below 0 count as 0, so death is
        // triggered however many lives are lost at once.
        switch (Mathf.Max(srca, 0)) {
            case 3:
                srce1.enabled = false;
                srce2.enabled = false;
                srce3.enabled = false;
                break;
            case 2:
                srce1.enabled = true;
                srce2.enabled = false;
                srce3.enabled = false;
                break;
            case 1:
                srce1.enabled = true;
                srce2.enabled = true;
                srce3.enabled = false;
                break;
            case 0:
                srce1.enabled = true;
                srce2.enabled = true;
                srce3.enabled = true;
                if (isDead == false)
                {
                    // delayUmri sets isDead before its first yield, so later frames at zero lives
                    // skip this call.
                    StartCoroutine(delayUmri());
                }
                break;
        }
    }

    IEnumerator Bullet2Shoot(GameObject bulletPrefab)
    {
        yield return new WaitForSeconds(0.05f);
        // GetChild(2) needs the player to have at least three children. An unhit bullet is
        // destroyed after one second.
        Destroy(Instantiate(bulletPrefab, transform.GetChild(2).position, Quaternion.identity, parent), 1f);
    }

    void Bullet1Shoot(GameObject bulletPrefab)
    {
        Destroy(Instantiate(bulletPrefab, transform.GetChild(1).position, Quaternion.identity, parent), 1f);
    }

    /// <summary>
    /// This only plays the hit sound and removes the enemy; EnemyMovement's own collision handler
    /// takes the life.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        
        if (collision.transform.CompareTag("Enemy"))
        {
            audioS.PlayOneShot(heart);
            
            Destroy(collision.gameObject);
         
        }
    }
    public static void playAudio()
    {
        
    }
    IEnumerator delayUmri()
    {
        isDead = true;
        audioS.PlayOneShot(explosion);
        Time.timeScale = 0.2f;
        // The wait is in real time, so the 0.2 slow-motion scale does not lengthen the 0.8 s
        // pause.
        yield return new WaitForSecondsRealtime(0.8f);
        Time.timeScale = 1f;
        SceneManager.LoadScene("Gameover");
    }
}
