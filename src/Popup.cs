using UnityEngine;

public class Popup : MonoBehaviour               //closes a popup and resumes the game when space is pressed
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            GameManager.inst.Resume();
        }
    }
}
