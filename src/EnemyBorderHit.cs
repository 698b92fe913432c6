/*
 * Handles a border trigger: each enemy entering it costs the player one life from the shared
 * Player.srca and is destroyed. When lives reach exactly zero, it plays an explosion, slows the
 * game, then loads Gameover.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

public class EnemyBorderHit : MonoBehaviour
{
    public AudioSource audio1;
    public AudioSource audio2;
    public AudioClip heart;
    public AudioClip explosion;

    public GameObject explosionPrefab;


    void Start()
    {
        Time.timeScale = 1f;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            Player.srca = Player.srca - 1;
            audio2.Play();
            if (Player.srca == 0)
            {
                StartCoroutine(delayUmri());
                Destroy(collision.gameObject);
            }
            else
            {
                Destroy(collision.gameObject);
            }
           
        }
    }

    IEnumerator delayUmri()
    {
        audio1.PlayOneShot(explosion);
        // The wait is in real time, so the 0.2 time scale does not stretch the 0.8 s delay. The
        // time scale is reset to 1 before the scene loads.
        Time.timeScale = 0.2f;
        yield return new WaitForSecondsRealtime(0.8f);
        Time.timeScale = 1f;
        SceneManager.LoadScene("Gameover");
    }
}
