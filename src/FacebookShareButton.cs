using System;
using UnityEngine;
using Facebook.Unity;

public class FacebookShareButton : MonoBehaviour                  //Script which handles login, share, etc. 
{
    [Header("Will show as the title of the facebook share")]
    public string shareTitle;
    [Header("URL which will be shared")]
    public string shareUrl;
    [Header("Will show as the description of the facebook share")]
    public string shareDescription;
    [Header("The URL for the share link's icon")]
    public string shareIconUrl;

    private void Awake()
    {
        if (!FB.IsInitialized)                                        //Facebook API initialization
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();                                         //If already initialized, reactivates the app
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)                                        //If the initialization succeeds, the app activates
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to initialise Facebook App");          //Otherwise, the initialization failed
        }
    }

    private void OnHideUnity(bool isGameShown)                       //Pause game when it gets hidden by the share dialog
    {
        if (!isGameShown)
        {
            GameManager.inst.Pause();
        }
    }

    public void ShareLink()                                          //Used when not shared with score, and just the URL with image
    {
        FB.ShareLink(
            new Uri(shareUrl),
            shareTitle,
            shareDescription,
            string.IsNullOrEmpty(shareIconUrl) ? null : new Uri(shareIconUrl),
            ShareCallback);
    }

    public void ShareScore()                                        //Used after Game Over to share with the player's score
    {
        FB.FeedShare(
            string.Empty, null, shareTitle, string.Empty, shareDescription, null, string.Empty,
            ShareCallback);
    }

    private void ShareCallback(IShareResult result)                 //debugging function to see if they shared or cancelled
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Sharelink Error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.PostId))
        {
            Debug.Log(result.PostId);
        }
        else
        {
            Debug.Log("Sharelink success");
        }
    }
}
