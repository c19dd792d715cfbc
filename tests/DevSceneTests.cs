/*
 * Each test loads a development scene and drives it with the host's text commands: "click" calls a
 * named method, "type" enters text, "wait" advances time, and "objects" lists the scene. The tests
 * then check PlayerPrefs, fields of the components found with Find, or the text the commands
 * print. Run returns what the commands print, so several asserts search that text for markers such
 * as "[buzz 250 ms]" or for positions of named objects.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>The development scenes, driven through the host's commands.</summary>
public class DevSceneTests : GameTest
{
    [Fact]
    public void ClearPlayerPrefsAddsThousandCoinsAndWipesEverything()
    {
        Load("TestScene");
        Run("click ClearPlayerPrefs.AddThousandCoins");
        Assert.Equal(1000, PlayerPrefs.GetInt("coins"));
        // A second click adds to the stored count rather than setting it, so 1000 becomes 2000.
        Run("click ClearPlayerPrefs.AddThousandCoins");
        Assert.Equal(2000, PlayerPrefs.GetInt("coins"));

        // This key is written by the test itself, so the next assert shows the clear also removes
        // keys the button never wrote.
        PlayerPrefs.SetInt("bestScore", 42);
        Run("click ClearPlayerPrefs.ClearPrefs");
        Assert.False(PlayerPrefs.HasKey("coins"));
        Assert.False(PlayerPrefs.HasKey("bestScore"));
        Assert.False(PlayerPrefs.HasKey("soundOn"));
    }

    [Fact]
    public void VibrationTestBuzzesForTheTypedDuration()
    {
        Load("TestScene");
        VibrationTest test = Find<VibrationTest>();
        // The duration comes from the typed text after PrepareVibration, so the buzz marker
        // carries the same 250 ms.
        Run("click VibrationTest.PrepareVibration", "type 250");
        Assert.Equal(250, test.VibrationTimeMs);
        Assert.Contains("[buzz 250 ms]", Run("click VibrationTest.Vibrate"));

        // Text that is not a number is not ignored: it resets the duration to 0 instead of keeping
        // the earlier 250.
        Run("type abc");
        Assert.Equal(0, test.VibrationTimeMs);
        Assert.Contains("[buzz 0 ms]", Run("click VibrationTest.Vibrate"));
    }

    [Fact]
    public void AudioManagerTestInitializesAudioAndLoadsTheShotSound()
    {
        Load("TestScene");
        // Loading the scene alone must leave the shot sound with an Id other than -1, before any
        // click.
        Assert.NotEqual(-1, Find<AudioManagerTest>().ShotSound.Id);
        Assert.Contains("[sound coin.wav]", Run("click AudioManager.PlaySound coin"));
        Assert.Contains("[sound pistol.wav]", Run("click AudioManager.PlayWeaponShotSound"));
    }

    [Fact]
    public void LevelGenImitatorFallsThenRisesForHalfAsLongInGrowingPeriods()
    {
        Load("LevelGenScene");
        levelGenImitator gen = Find<levelGenImitator>();
        var p = new List<float> { gen.CurrentP };
        // With 18 waits of 0.0167 s each, p ends with 19 values, and p[0] is the value before the
        // first wait.
        for (int frame = 1; frame <= 18; frame++)
        {
            Run("wait 0.0167");
            p.Add(gen.CurrentP);
        }
        // p[n] is P after frame n: frames 1-10 fall, 11 turns, 12-16 rise, 17 turns, 18 falls again.
        for (int n = 1; n <= 10; n++) Assert.True(p[n] < p[n - 1], "fall at frame " + n);
        Assert.Equal(p[10], p[11]);
        for (int n = 12; n <= 16; n++) Assert.True(p[n] > p[n - 1], "rise at frame " + n);
        Assert.Equal(p[16], p[17]);
        Assert.True(p[18] < p[17]);

        // A growth period of 5 matches the five rising frames 12-16, and Growth false matches the
        // fall at frame 18.
        Assert.Equal(5, gen.CurrentGrowthPeriodLength);
        Assert.Equal(14, gen.CurrentPeriodLength);
        Assert.False(gen.Growth);
        Assert.InRange(gen.ammo, 1, 18);
    }

    [Fact]
    public void BlueprintBuilderCapturesClearsAndRebuildsThePickups()
    {
        Load("BlueprintScene");
        string blueprint = Run("click BlueprintBuilder.CreateBlueprint");
        Assert.Contains("Height = 5", blueprint);
        Assert.Contains("AmmoPosition = (1.00, 5.00, 0.00)", blueprint);
        Assert.Contains("CoinsPositions = [(-2.00, 0.00, 0.00), (2.00, 3.00, 0.00)]", blueprint);
        Assert.Contains("SpringboardsPositions = [(0.00, 1.00, 0.00)]", blueprint);
        // The springboard's 30° turn about z must be captured, checked to 3 decimal places.
        Assert.Equal(30f, Find<BlueprintBuilder>().Blueprint.SpringboardRotations[0].eulerAngles.z, 3);

        // Clearing must remove every pickup from the scene listing before the rebuild puts them
        // back.
        string cleared = Run("click BlueprintBuilder.ClearBuilderObject", "objects");
        Assert.DoesNotContain("Coin", cleared);
        Assert.DoesNotContain("Springboard", cleared);
        Assert.DoesNotContain("Ammo", cleared);

        string rebuilt = Run("click BlueprintBuilder.BuildZoneBySelectedBlueprint", "objects");
        // Rebuilt pickups are clones placed under BlueprintBuilder at exactly the captured
        // positions.
        Assert.Contains("BlueprintBuilder/Coin(Clone) (-2.00, 0.00, 0.00)", rebuilt);
        Assert.Contains("BlueprintBuilder/Coin(Clone) (2.00, 3.00, 0.00)", rebuilt);
        Assert.Contains("BlueprintBuilder/Springboard(Clone) (0.00, 1.00, 0.00)", rebuilt);
        Assert.Contains("BlueprintBuilder/Ammo(Clone) (1.00, 5.00, 0.00)", rebuilt);
        Assert.Equal(30f, Find<Springboard>().transform.eulerAngles.z, 3);

        // A zone without ammo captured into the same asset leaves no ammo behind.
        Object.DestroyImmediate(Find<Ammo>().gameObject);
        Assert.Contains("AmmoPosition = (0.00, 0.00, 0.00)", Run("click BlueprintBuilder.CreateBlueprint"));
        Assert.DoesNotContain("Ammo", Run("click BlueprintBuilder.BuildZoneBySelectedBlueprint", "objects"));
    }

    [Fact]
    public void PrototypeGunIsKickedUpFollowedUpwardOnlyAndPushedAtAPoint()
    {
        Load("PrototypeScene");
        PrototypeController controller = Find<PrototypeController>();
        Transform gun = controller.Gun.transform, camera = Camera.main.transform;
        Rigidbody body = controller.Gun.GetComponent<Rigidbody>();

        // The gun is reset to a height of 2 and kicked, so after 0.5 s it must be higher than 2.5.
        Run("wait 0.5", "click PrototypeController.ResetGun", "wait 0.5");
        Assert.True(gun.position.y > 2.5f, "the gun rises after the kick");
        // While the gun rises, the camera follows it 2 units below, to 3 decimal places.
        Assert.Equal(gun.position.y - 2, camera.position.y, 3);

        Run("wait 1.5");
        float peak = camera.position.y;
        // After 1.5 s the gun is falling and has dropped more than 1 unit below the camera's peak,
        // while the camera has stayed at that peak.
        Assert.True(body.velocity.y < 0 && gun.position.y - 2 < peak - 1, "the gun falls, the camera stays");
        Run("wait 0.2");
        // The camera is checked for an exact match 0.2 s later: it never follows the gun downward.
        Assert.Equal(peak, camera.position.y);

        Run("click PrototypeController.ResetGun");
        // ResetGun must put the gun and the camera back at once, with no wait, and must also give
        // the gun upward speed.
        Assert.Equal(new Vector3(0, 2, 0), gun.position);
        Assert.Equal(new Vector3(0, 0, -10), camera.position);
        Assert.True(body.velocity.y > 0);

        Vector3 before = body.velocity;
        Vector3 along = (controller.DirectionPoint.transform.position - controller.ImpulsePoint.transform.position).normalized;
        Run("click PrototypeController.AddForceToGunAtPosition");
        Vector3 push = body.velocity - before;
        Assert.True(push.magnitude > 1);
        // A dot product above 0.999 keeps the push within about 2.6° of the line from the impulse
        // point to the direction point.
        Assert.True(Vector3.Dot(push.normalized, along) > 0.999f, "pushed from the impulse point toward the direction point");
        // The push is applied away from the gun's centre, so it must also give the gun a spin
        // about z.
        Assert.True(body.angularVelocity.z > 0, "spun by the off-centre push");
        Quaternion start = gun.rotation;
        Run("wait 0.1");
        // After 0.1 s the gun must have moved to negative x, and its z angle must have changed by
        // more than 1 degree.
        Assert.True(gun.position.x < 0);
        Assert.NotEqual(start.eulerAngles.z, gun.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void WrapperShowsTheCopyOneScreenWidthToTheRight()
    {
        Load("PrototypeScene");
        ScreenWrapperPrototype wrapper = Find<ScreenWrapperPrototype>();
        Rigidbody first = wrapper.Object1.GetComponent<Rigidbody>(), copy = wrapper.Object2.GetComponent<Rigidbody>();

        // After 0.4 s only the first object is listed, and it is still moving left.
        string before = Run("wait 0.4", "objects Wrapped");
        Assert.DoesNotContain("WrappedObject2", before);
        Assert.False(wrapper.TwoObjectsMode);
        Assert.True(first.velocity.x < 0);

        // After another 0.3 s a point of the first object has passed LeftConstraint, so the copy
        // is shown and two-object mode is on.
        string after = Run("wait 0.3", "objects Wrapped");
        Assert.Contains("WrappedObject2", after);
        Assert.True(wrapper.TwoObjectsMode);
        Assert.True(wrapper.Object1.Points[0].transform.position.x < wrapper.LeftConstraint);
        // The constraints span the screen's aspect ratio times 20: at 1920×1080 that is 1.778 × 20
        // ≈ 35.56 units.
        Assert.Equal(UnityEngine.Screen.width / (float)UnityEngine.Screen.height * 20, wrapper.RightConstraint - wrapper.LeftConstraint, 3);
        // The copy sits exactly one such width to the right, at the same height.
        Assert.Equal(wrapper.RightConstraint - wrapper.LeftConstraint,
            wrapper.Object2.transform.position.x - wrapper.Object1.transform.position.x, 3);
        Assert.Equal(wrapper.Object1.transform.position.y, wrapper.Object2.transform.position.y);
        // The copy must match the first object's linear and angular velocity exactly, so that the
        // two move together.
        Assert.Equal(first.velocity, copy.velocity);
        Assert.Equal(first.angularVelocity, copy.angularVelocity);
    }
}
