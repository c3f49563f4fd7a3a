/*
 * Menu buttons: a new game creates a fresh save and loading reads save slot 0; both then load the
 * scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MenuManager : MonoBehaviour
{
	public void StartGame()
    {
        SaveManager.Instance.NewSave();
        SceneManager.LoadScene(1);
    }

    public void LoadGame()
    {
        SaveManager.Instance.LoadSave(0);
        SceneManager.LoadScene(1);
    }
}
