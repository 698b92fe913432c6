using UnityEngine;

public class Bullet : MonoBehaviour {
    public float speed = 10f;
    /// <summary>
    /// Shared across scenes and never reset here; the menu and restart buttons set it back to zero
    /// before a new run.
    /// </summary>
    public static int score;
    private int addScore = 10;

    public GameObject explosionPrefab;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(0, Time.deltaTime * speed, 0);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Enemy"))
        {
            Destroy(collision.gameObject);
            // Each enemy destroyed by a bullet adds 10 points.
            score += addScore;
            Instantiate(explosionPrefab, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
