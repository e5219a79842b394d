using UnityEngine;
using UnityEngine.UI;

public class InstructionsScreen : MonoBehaviour
{
    public Sprite[] instructionsScreens;
    public int index;                                 

    public void Init()
    {
        index = 0;
        GetComponent<Image>().sprite = instructionsScreens[index];          //Easier to iterate through just screenshots, rather than any text
    }

    public void Next()                                                      //iterates forward, and goes back to screen 0 if it's the last one
    {
        if (index < instructionsScreens.Length-1)
        {
            index++;
        }
        else
        {
            index = 0;
        }
        GetComponent<Image>().sprite = instructionsScreens[index];
    }

    public void Previous()                                                  //Iterates backwards; loops around to last screen
    {
        if (index > 0)
        {
            index--;
        }
        else
        {
            index = instructionsScreens.Length-1;
        }
        GetComponent<Image>().sprite = instructionsScreens[index];

    }
}
