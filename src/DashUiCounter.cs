/*
 * Lights one image per whole dash the player has, and looks the player up each frame until one is
 * found.
 */
using UnityEngine;

public class DashUiCounter : MonoBehaviour
{
    public UnityEngine.UI.Image[] images;
    public Sprite on;
    public Sprite off;
    public PlayerController playerController;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(playerController == null)
        {
            playerController = FindObjectOfType<PlayerController>();
        }

        if(playerController == null || images == null)
        {
            return;
        }

        for(int i = 0; i < images.Length; i++)
        {
            // Image i turns on once dashesLeft reaches i+1, e.g. 2.6 dashes lights the first two
            // images.
            if (playerController.dashesLeft - 1 >= i)
            {
                images[i].sprite = on;
            }
            else
            {
                images[i].sprite = off;
            }
        }
    }
}
