// Stand-in for the interstitial ad service (admob), which is not rebuilt: a loaded interstitial is
// ready at once and showing it uses it up.
namespace admob
{
    public class Admob
    {
        static Admob instance = new Admob();
        bool loaded;
        public int interstitialsShown;

        public static Admob Instance() { return instance; }
        public void initAdmob(string bannerID, string fullID) { }
        public void loadInterstitial() { loaded = true; }
        public bool isInterstitialReady() { return loaded; }

        public void showInterstitial()
        {
            loaded = false;
            interstitialsShown++;
        }

        internal static void Reset() { instance = new Admob(); }
    }
}
