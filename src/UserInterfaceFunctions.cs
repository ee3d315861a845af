using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class UserInterfaceFunctions : MonoBehaviour
{
    public Image EscapePanel; // Add a reference to your Escape menu panel
    public Image CreditsPanel; // Assign this in the Inspector

    void Start()
    {

    }

    void Update()
    {
        // Check if Escape key is pressed
        if (Input.GetButtonDown("Cancel") && EscapePanel != null)
        {
            // Toggle the Escape menu panel
            EscapePanel.gameObject.SetActive(!EscapePanel.gameObject.activeSelf);
        }
    }

    public void ShowCredits()
    {
        if (CreditsPanel != null)
        {
            CreditsPanel.gameObject.SetActive(true);
        }
    }

    public void ResumeGame()
    {
        // Resume the game by deactivating the Escape menu panel
        if (EscapePanel != null)
        {
            EscapePanel.gameObject.SetActive(false);
        }
    }
    public void RestartGame()
    {
        // Reload the store front scene with the UI scene on top
        SceneManager.LoadScene("StoreFront");
        SceneManager.LoadScene("UI", LoadSceneMode.Additive);
    }

    public void ExitGame()
    {
        // Quit the application
        Application.Quit();
    }
}
