using UnityEngine;

public class MobileControlButton : MonoBehaviour                                                        //script for UI indication of going left/right
{
    public Transform joystick;
    public bool isRight;
    public float movementBuffer;

    private void Awake()
    {
        transform.position = joystick.position;                                                         //sets button position to the position of the joystick
    }

    private void OnValidate()
    {
        transform.position = joystick.position; 
    }

    private void FixedUpdate()                                                                         //Grows the button on the side the joystick is pushed towards and shrinks the other one
    {
        if (joystick.position.x > transform.position.x + movementBuffer)
        {
            if (isRight)
            {
                transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            }
            else
            {
                transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }
        }
        else if(joystick.position.x < transform.position.x - movementBuffer)
        {
            if (isRight)
            {
                transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }
            else
            {
                transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            }
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
}
