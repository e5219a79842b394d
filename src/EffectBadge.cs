using UnityEngine;
using UnityEngine.UI;

public class EffectBadge : MonoBehaviour                         //Script that runs on the UI elements which stay up on the screen after collecting an interactable
{
    public Image fillImage;

    private float duration;
    [HideInInspector] public float timer;

    private InteractableTypeObject type;

    public void Init(InteractableTypeObject _type)
    {
        type = _type;
        GetComponent<Image>().sprite = type.uiSprite;
        duration = type.duration;
        timer = duration;
        fillImage.sprite = type.uiBar; 
    }

    private void Update()
    {
        if(type.classification != InteractableClass.Vegetable)      //Vegetables don't show up on UI
        {
            timer -= Time.smoothDeltaTime;                  
            fillImage.fillAmount = timer / duration;
            if (timer <= 0)
            {
                GameManager.inst.RemoveUI(gameObject, type);         //Timer reaches 0, the UI disappears
            }
        }
    }
}
