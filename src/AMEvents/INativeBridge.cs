/*
 * Declares the calls the game makes into a platform-native layer: user info and a debug flag,
 * scene lifecycle notices, banner listeners and an EnableCross hook registered by GameObject name,
 * ad disabling, interstitial and rewarded video display, and banner width and height queries.
 */
namespace AMEvents
{
	interface INativeBridge
	{
		void SetUserInfo(string userInfo);
		bool DebugMode { get; set; }
		void NewSceneEvent();
		void PauseSceneEvent();
		void ResumeSceneEvent();
		void ApplicationInactiveEvent();
		void OrientationChangeEvent();
		void AddAdListener(string gameObjectName, string bannerType);
		void RemoveAdListener(string gameObjectName, string bannerType);
		void EnableCross(string gameObjectName);
		void CrossClickedHandler();
		bool IsAdDisabled();
		void DisableAd(string gameObjectName);
		void AdDisabledMessageHandler(string message);
		bool SetInterstitialListener(string gameObjectName);
		void RemoveInterstitialListener();
		bool IsInterstitialLoaded();
		void ShowInterstitial();
		void ShowMandatoryInterstitial();
		void ShowInterstitialOnExit();
		void ShowRewardedVideo(int reward, string currency);
		bool IsRewardedVideoLoaded();
		int GetBannerWidth();
		int GetBannerHeight();
	}
}
