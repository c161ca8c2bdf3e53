/*
 * Initializes Unity Monetization in Start, then shows ad placements on request. Each Play method
 * checks that its placement is ready, fetches its content and shows it only if that content is a
 * ShowAdPlacementContent.
 */
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;

public class DataScript : MonoBehaviour {

    string store_id = "YOUR_GAME_ID";
    string video_ad = "video";
    string reward_video_ad = "rewardedVideo";
    string banner_ad = "bannerAd";

    bool canAd = true;

    // Use this for initialization
    void Start () {
        // The second argument is the test-mode flag, so false requests live ads.
        Monetization.Initialize(store_id, false);	
	}

    public void PlaySkippableVideoAd(){
        if(canAd){
            if(Monetization.IsReady(video_ad)){
                ShowAdPlacementContent myAd = null;
                // The as cast yields null for content of any other type, and the check below then
                // skips the call silently.
                myAd = Monetization.GetPlacementContent(video_ad) as ShowAdPlacementContent;
                if(myAd != null){
                    myAd.Show();
                }
            }
        }
    }

    void PlayRewardedVideoAd(){
        if(Monetization.IsReady(reward_video_ad)){
            ShowAdPlacementContent myAd = null;
            myAd = Monetization.GetPlacementContent(reward_video_ad) as ShowAdPlacementContent; 
            if(myAd != null){
                myAd.Show();
            }
        }
    }

    public void PlayBannerAd(){
        if(canAd){
            if(Monetization.IsReady(banner_ad)){
                ShowAdPlacementContent myAd = null;
                myAd = Monetization.GetPlacementContent(banner_ad) as ShowAdPlacementContent;
                if(myAd != null){
                    myAd.Show();
                }
            }
        }
    }
}
