// Stand-in for the Unity ad service (UnityEngine.Monetization), which can't be had here: there is
// no ad network. A placement is ready once the service is initialised, and showing one prints and
// records which it was.
using System;
using System.Collections.Generic;

namespace UnityEngine.Monetization
{
    public class PlacementContent
    {
        public string placementId;
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show()
        {
            Console.WriteLine("Ad shown: " + placementId);
            Monetization.shown.Add(placementId);
        }
    }

    public static class Monetization
    {
        public static bool isInitialized;
        public static readonly List<string> shown = new List<string>();

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static bool IsReady(string placementId) => isInitialized;

        public static PlacementContent GetPlacementContent(string placementId) =>
            new ShowAdPlacementContent { placementId = placementId };
    }
}
