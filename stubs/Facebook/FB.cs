/*
 * Stand-in for the Facebook SDK for Unity: not the SDK's code, written from the game's calls. No
 * sign-in, sharing or billing service is reached: Init succeeds offline; a share or a payment
 * hides the game through the hide delegate given to Init and shows it again, then answers. A share
 * is cancelled, as nobody is there to post it, and a payment is always unpaid.
 */
using System;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        string RawResult { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IPayResult : IResult
    {
    }

    class Result : IShareResult, IPayResult
    {
        public string Error { get; set; }

        public bool Cancelled { get; set; }

        public string RawResult { get; set; }

        public string PostId { get; set; }
    }

    public static class FB
    {
        static HideUnityDelegate onHideUnity;

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            FB.onHideUnity = onHideUnity;
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Share("ShareLink " + contentURL + " \"" + contentTitle + "\"", callback);
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Share("FeedShare \"" + linkName + "\" \"" + linkDescription + "\"", callback);
        }

        static void Share(string request, FacebookDelegate<IShareResult> callback)
        {
            ShowDialog();
            callback?.Invoke(new Result { Cancelled = true, Error = "cancelled: nobody is there to post", RawResult = request + ": cancelled" });
        }

        static void ShowDialog()
        {
            onHideUnity?.Invoke(false);
            onHideUnity?.Invoke(true);
        }

        public static class Canvas
        {
            public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax, string requestId, string pricepointId, string testCurrency, FacebookDelegate<IPayResult> callback)
            {
                ShowDialog();
                callback?.Invoke(new Result { Cancelled = true, Error = "unpaid", RawResult = "Pay " + product + " action " + action + " quantity " + quantity + ": unpaid" });
            }
        }
    }
}
