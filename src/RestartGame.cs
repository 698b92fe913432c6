/*
 * Handles the game-over buttons: replay from build index 1 with the score reset, quit, or return
 * to index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class RestartGame : MonoBehaviour
{
    
    public void OnButtonClick()
    {
        SceneManager.LoadScene(1);
        Bullet.score = 0;
    }

    public void OnButtonClick2()
    {
        Application.Quit();
    }

    public void OnButtonClick3()
    {
        SceneManager.LoadScene(0);
    }
}
