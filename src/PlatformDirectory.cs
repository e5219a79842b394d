using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PlatformDirectory : MonoBehaviour
{
    public List<Transform> platforms;
    public List<Vector3> platformPos;

    private void Awake()                                                  //Saves platforms based on position and orders them based on their y position
    {
        platformPos = new List<Vector3>();
        foreach(Transform platform in platforms)
        {
            platformPos.Add(platform.position);
        }
        platformPos = platformPos.OrderBy(v => v.y).ToList(); 
    }

    public Vector3 TargetPoint(Vector3 curPos, int amount)                //returns a position based on current position. Amount is usually 1, and determines how many platforms ahead they go
    {
        Vector3 target = curPos;                                     
        for(int i = 0; i < platformPos.Count; i++)
        {
            if (platformPos[i].y > curPos.y)
            {
                target = platformPos[Mathf.Min(i + amount, platformPos.Count - 1)];
                break; 
            }
        }
        return target; 
    }
}
