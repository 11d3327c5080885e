/*
 * Manages one interstitial ad: it loads on Awake, reloads each time one is closed, and can be
 * shown plainly or with a random coin reward that is credited after a short delay and announced in
 * a message.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;

public class ADHandler : MonoBehaviour {
	GoogleMobileAds.Api.InterstitialAd interstitial;

	void Awake(){
		CreateAndLoadInterstitial();
	}

	private void CreateAndLoadInterstitial() {

		if(Application.platform == RuntimePlatform.Android){
			interstitial = new GoogleMobileAds.Api.InterstitialAd("YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID");
		}

		else if(Application.platform == RuntimePlatform.IPhonePlayer){ 
			interstitial = new GoogleMobileAds.Api.InterstitialAd("YOUR_IOS_INTERSTITIAL_AD_UNIT_ID");
		}
		else{
			interstitial = new GoogleMobileAds.Api.InterstitialAd("YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID");
		}


		// Called when the ad is closed.
		interstitial.AdClosed += delegate(object sender, System.EventArgs args) {
			
			// Closing disposes this ad and builds and loads a new one, so the handler registered
			// on each new instance keeps the cycle going.
			interstitial.Destroy();
			
			CreateAndLoadInterstitial();
		};
		
		
		interstitial.LoadAd(new GoogleMobileAds.Api.AdRequest.Builder().Build());
	}


	public void showGoogleAd(){
		if(interstitial.IsLoaded()){
			interstitial.Show();
		}
	}

	public void showGoogldADWithReward(){
		if(interstitial != null && interstitial.IsLoaded()){
			interstitial.Show();
			Cdata.ADCnt++;
			// luckPer is 0 to 99, so values 95 to 99 make gold a 5 in 100 chance; silver pays 10
			// to 1500, gold 1 to 50.
			int luckPer = Random.Range(0,100);
			Cdata.CoinType coinType = Cdata.CoinType.silver;
			int reward = Random.Range(10,1501);
			if(luckPer >= 95){
				coinType = Cdata.CoinType.gold;
				reward = Random.Range(1,51);
			}

			StartCoroutine(showCoinMessage(coinType,reward));
		}
		else{
			MenuManager.instance.showMessage(Cdata.MessageUIType.Alartm,Lang.notice,Lang.adNotReady,null,null);
		}
	}

	IEnumerator showCoinMessage(Cdata.CoinType coinType, int reward){

		yield return new WaitForSeconds(0.3f);

		if(coinType == Cdata.CoinType.gold)
			Cdata.gold +=reward;
		else if(coinType == Cdata.CoinType.silver)
			Cdata.silver +=reward;

		MenuManager.instance.showMessage(Cdata.MessageUIType.Alartm,Lang.reward,"+ "+reward+" "+coinType.ToString(),null,null);

		MenuManager.instance.refreshCoinUI();


	}
}
