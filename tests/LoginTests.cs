/*
 * Checks where LoginScene sends a player: TutorialScene while no tutor flag is saved, and
 * MenuScene once "tutor" is 1.
 */
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    [Fact]
    public void FirstLaunchOpensTheTutorialThenTheMenu()
    {
        Load("LoginScene");
        Run("wait 0.1");
        Assert.Equal("TutorialScene", Engine.ActiveScene);

        PlayerPrefs.SetInt("tutor", 1);
        Load("LoginScene");
        Run("wait 0.1");
        Assert.Equal("MenuScene", Engine.ActiveScene);
    }
}
