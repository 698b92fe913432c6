/*
 * Hovering shows a hint object, leaving hides it, and a click loads build index 3. These mouse
 * callbacks need a collider.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Settings : MonoBehaviour
{
    public GameObject text;
    private void Start()
    {
        text.SetActive(false);
    }

    private void OnMouseDown()
    {
        SceneManager.LoadScene(3);
    }
    private void OnMouseOver()
    {
        text.SetActive(true);
    }
    private void OnMouseExit()
    {
        text.SetActive(false);
    }
}
