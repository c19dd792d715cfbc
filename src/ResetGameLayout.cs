/*
 * Game-over layout that, when prepared, shows this session's score cut to an int and the best
 * score, both read from GameController.
 */
using UnityEngine;
using UnityEngine.UI;
public class ResetGameLayout : UILayout
{
    public Text ThisSessionScore;
    public Text BestScore;
    protected override void PrepareLayout()
    {
        ThisSessionScore.text = ((int)GameController.Instance.GetScore()).ToString();
        BestScore.text = "BEST SCORE " + GameController.Instance.GetBestScore();
    }
}
