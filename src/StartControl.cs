using UnityEngine;

public class StartControl : MonoBehaviour
{
    private void Awake()                                           //The game starts paused until Begin is called
    {
        Time.timeScale = 0;
        GameManager.inst.increaseAnxiety = false; 
    }

    public void Begin()
    {
        gameObject.SetActive(false);
        GameManager.inst.increaseAnxiety = true; 
        Time.timeScale = 1f; 
    }
}
