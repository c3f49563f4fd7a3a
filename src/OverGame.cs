/*
 * Game-over screen: it hides the main-menu button, shows it two seconds later, and the button
 * returns to the scene at build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OverGame : MonoBehaviour
{
    public GameObject mainMenuButton;
    public void Start()
    {
        mainMenuButton.SetActive(false);
        // Invoke finds the method by name, so the string must match ShowMenu exactly.
        Invoke("ShowMenu", 2f);
    }
    public void ShowMenu()
    {
        mainMenuButton.SetActive(true);
    }

    public  void ReturnToMain()
    {
        SceneManager.LoadScene(0);
    }
}
