/*
 * Picks the end-screen message and its colour from the final shared score.
 */
using UnityEngine;

public class LastMessage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The checks run in order and later ones overwrite earlier ones: 50 gives white, 500 gives
        // green, and 1500 passes both later checks and ends red.
        if (Bullet.score < 100)
        {
            GetComponent<UnityEngine.UI.Text>().text = "unlucky . . . try again pal!";
            GetComponent<UnityEngine.UI.Text>().color = Color.white;
        }
        if (Bullet.score > 99)
        {
            GetComponent<UnityEngine.UI.Text>().text = "great job, keep it up!";
            GetComponent<UnityEngine.UI.Text>().color = Color.green;
        }
        if (Bullet.score > 999)
        {
            GetComponent<UnityEngine.UI.Text>().text = "you are literally insane!";
            GetComponent<UnityEngine.UI.Text>().color = Color.red;
        }
    }

}
