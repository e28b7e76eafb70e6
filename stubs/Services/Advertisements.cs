// Stand-in for the video ad service (UnityEngine.Advertisements), which is not rebuilt: it serves a
// blank ad at once. Only a test's own call makes it not ready.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready = true;
        /// <summary>The placements shown, "video" for the default one.</summary>
        public static readonly List<string> shown = new List<string>();

        public static bool IsReady(string placementId = null) { return ready; }

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            shown.Add(placementId ?? "video");
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }

        internal static void Reset()
        {
            ready = true;
            shown.Clear();
        }
    }
}
