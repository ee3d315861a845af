/*
 * Activates the assigned panel when ShowIntro is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowIntroScreen : MonoBehaviour
{
    public UnityEngine.UI.Image PanelToShow;

    public void ShowIntro()
    {
        this.PanelToShow.gameObject.SetActive(true);
    }
}
