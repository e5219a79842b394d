/*
 * Stand-in for the Facebook SDK example's menu base: not the SDK's code, written from Pay.cs. OnGUI
 * draws GetGui through the engine stand-in's GUILayout; HandleResult keeps the result's text and
 * logs it.
 */
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        protected string LastResponse = string.Empty;

        protected abstract void GetGui();

        protected void OnGUI()
        {
            GetGui();
        }

        protected void LabelAndTextField(string label, ref string text)
        {
            GUILayout.Label(label);
            text = GUILayout.TextField(text);
        }

        protected bool Button(string label)
        {
            return GUILayout.Button(label);
        }

        protected void HandleResult(IResult result)
        {
            LastResponse = result.RawResult;
            Debug.Log(LastResponse);
        }
    }
}
