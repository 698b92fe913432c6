/*
 * Moves an enemy down the screen and sets its difficulty from the shared score when it spawns.
 * Touching the player costs one life.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    [SerializeField]
    private float speed = 2.5f;
    [SerializeField]
    private Renderer graphics;

    public AudioSource audio1;
    public AudioSource audio2;
    public AudioClip heart;
    public AudioClip explosion;

    public GameObject explosionPrefab;
    // Start is called before the first frame update
    void Start()
    {
        // Each full 1000 points multiplies speed by 1.3 and adds 0.5 to red. For example, score
        // 2500 runs two rounds, giving speed 2.5 → 3.25 → 4.225.
        int tempScore = Bullet.score;
        while (tempScore >= 1000)
        {
            tempScore -= 1000;
            speed *= 1.3f;
            Color tempColor = graphics.material.color;
            tempColor.r += 0.5f;
            
            graphics.material.color = tempColor;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(0, -Time.deltaTime * speed, 0);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Player"))
        {
            Player.srca = Player.srca - 1;
            audio2.Play();
            // This uses <= so the explosion still plays if another decrement has already pushed
            // lives below zero.
            if (Player.srca <= 0)
            {
                audio1.PlayOneShot(explosion);
            }
        }
    }
}
