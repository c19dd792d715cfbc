/*
 * End-of-session reward screen where the coin reward can be claimed as it is, or multiplied by a
 * randomly rolled factor after a rewarded ad. The factor is rolled when the layout is prepared and
 * kept in a field, so the ad callback pays the same factor the button showed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class ClaimReward : UILayout
{
    public Text ClaimSimple;
    public Text ClaimX;

    private int x = 2;
    protected override void PrepareLayout()
    {
        int coins = GameController.Instance.GetSessionCoins();
        x = GenerateX();

        ClaimSimple.text = "CLAIM " + coins + "$";

        if (Advertisement.IsReady("rewardedVideo"))
        {
            ClaimX.text = "CLAIM X" + x + " " + (coins * x) + "$";
            
        }
        else
        {
            ClaimX.text = "NO CONNECTION";
        }
        
        

    }

    private int GenerateX()
    {
        // Range(0, 100) yields 0 to 99, so rolls 0–29 give 2 (30%), 30–74 give 4 (45%) and 75–99
        // give 6 (25%).
        int rand = Random.Range(0, 100);
        if(rand < 30)
        {
            return 2;
        }
        else if(rand < 75)
        {
            return 4;
        }
        else
        {
            return 6;
        }
    }

    public void ClaimSimpleReward()
    {
        GameController.Instance.ClaimReward(1);
    }

    public void ClaimXReward()
    {
        // Readiness is checked again when the button is pressed; without a ready ad the press
        // falls back to ClaimReward(1), the same call the simple claim makes.
        if(Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            ClaimSimpleReward();
        }
        
    }

    void HandleShowResult(ShowResult result)
    {
        // Only a finished ad pays the rolled factor; a skipped or failed ad still pays with factor
        // 1.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                GameController.Instance.ClaimReward(x);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                GameController.Instance.ClaimReward(1);
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                GameController.Instance.ClaimReward(1);
                break;
        }
    }
}
