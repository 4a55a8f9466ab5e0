/*
 * Main menu actions load the tutorial or beta map scene, or quit the application; keypad Enter
 * starts the tutorial.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainscreenMenu : MonoBehaviour
{

    
    public Transform canvas;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            StartTut();
            
        }
    }
    
    public void StartTut(){
        SceneManager.LoadScene("map00-tut");
    }
    public void StartBeta(){
        SceneManager.LoadScene("map01-beta");
    }
    
    
    
    public void QuitToDesktop(){
        Application.Quit();
    }
}
