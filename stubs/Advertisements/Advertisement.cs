// Stand-in for Unity Ads (UnityEngine.Advertisements): rewarded videos shown on the console and always watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions options)
        {
            Engine.Say("ad: rewarded video");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
