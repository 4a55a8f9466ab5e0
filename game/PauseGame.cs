/*
 * Escape toggles the pause menu, setting timeScale to 0 while the menu is shown and back to 1 when
 * it is hidden. Both quit actions load the main menu or exit, and the main menu path first
 * restores timeScale, since it stays set across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseGame : MonoBehaviour

{
    public Transform pauseMenu;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
    }

    public void Pause()
    {
        if (!pauseMenu.gameObject.activeInHierarchy)
        {
            pauseMenu.gameObject.SetActive(true);
            Time.timeScale = 0f;
        }
        else
        {
            pauseMenu.gameObject.SetActive(false);
            Time.timeScale = 1f;
        }

    }
    public void QuitToMainscreen(){
        Time.timeScale = 1f;
        SceneManager.LoadScene("mainmenu");
    }
    public void QuitToDesktop(){
        Application.Quit();
    }
}
