// Stand-in for the StartApp ad service: no network; it keeps and prints which banners show.
using System.Collections.Generic;
using UnityEngine;

namespace StartApp {
    public static class StartAppWrapper {
        public enum BannerType { AUTOMATIC }
        public enum BannerPosition { TOP }

        public static readonly HashSet<BannerPosition> banners = new HashSet<BannerPosition>();

        public static void addBanner(BannerType type, BannerPosition position) {
            banners.Add(position);
            MonoBehaviour.print("StartApp: " + type + " banner at " + position);
        }

        public static void removeBanner(BannerPosition position) {
            banners.Remove(position);
            MonoBehaviour.print("StartApp: banner at " + position + " removed");
        }
    }
}
