// Tests of a run in GameScene and of the rules they rest on: pools, queue,
// level randomizer, weapon manager, camera follow, rewards, audio and bullets.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace RunTests
{
    /// <summary>
    /// An empty component that gives ObjectPool something to clone in the pool tests.
    /// </summary>
    public class Token : MonoBehaviour { }

    /// <summary>
    /// Base for GameScene tests: Begin loads a run, and the other members move or read the active
    /// gun, place pickups, count printed markers and capture output printed outside Run.
    /// </summary>
    public abstract class RunTest : GameTest
    {
        /// <summary>Loads GameScene with weapon n as the menu's PLAY does; `before` runs between
        /// building the scene and its Awakes. Returns what the load and the first frame printed.</summary>
        protected string Begin(int weapon = 0, System.Action before = null)
        {
            // Leaves the selection that the menu's PLAY would: weapon n's gameplay info and its
            // first skin.
            ApplicationModel.SelectedWeapon = Data.Weapons[weapon]._WeaponGameplayInfo;
            ApplicationModel.SelectedSkin = Data.Weapons[weapon].Skins[0];
            // Wraps the registered builder so `before` runs after the scene's objects exist but
            // before their Awakes; the wrapper stays in Engine.Scenes for the rest of the test.
            System.Action build = Engine.Scenes["GameScene"];
            Engine.Scenes["GameScene"] = () => { build(); before?.Invoke(); };
            // Program.Load is not a Run command, so Said captures its output; the 0.02 s wait adds
            // what the first frame prints.
            return Said(() => Program.Load("GameScene")) + Run("wait 0.02");
        }

        protected void Bare()
        {
            // An empty scene lets the unit-style tests build their own objects with no GameScene
            // managers in play.
            Engine.Scenes["Bare"] = () => { };
            Load("Bare");
        }

        protected static Weapon Gun => WeaponManager.Instance.GetActiveInstance();

        /// <summary>Holds the gun still at its place, below every zone.</summary>
        protected static void Pin()
        {
            // Kinematic keeps physics from moving the gun and zeroing its velocity stops motion
            // already under way, so shots and pickups can be tested at one spot.
            Gun.GetRigidbody().isKinematic = true;
            Gun.ResetRigidbodyVelocity();
        }

        /// <summary>
        /// Searches inactive objects too, then keeps those active in the hierarchy that carry a T.
        /// </summary>
        protected static List<GameObject> Active<T>() =>
            Engine.SceneObjects(true).Where(g => g.activeInHierarchy && g.GetComponent<T>() != null).ToList();

        /// <summary>Hides the zones' pickups so that a run meets only what a test places.</summary>
        protected static void ClearPickups() => Active<PoolablePickup>().ForEach(g => g.SetActive(false));

        /// <summary>A pickup from the level's prefab, placed on the gun.</summary>
        protected static T Put<T>(GameObject prefab) where T : PoolableObject
        {
            // A fresh instance of the prefab, placed on the gun so that it is picked up on the
            // next physics step.
            T pickup = Object.Instantiate(prefab).GetComponent<T>();
            pickup.Place(Gun.GetPosition(), Quaternion.identity);
            return pickup;
        }

        protected static LevelManager Level => Find<LevelManager>();

        /// <summary>Drops the gun into the end trigger below the view.</summary>
        protected static void Fall() => Gun.SetPosition(new Vector3(0, Find<EndGameTrigger>().transform.position.y, 0));

        /// <summary>
        /// Screen values come quoted; this strips the quotes and passes null through for a hidden
        /// object.
        /// </summary>
        protected string Shown(string path) => Screen(path)?.Trim('"');

        /// <summary>
        /// Splitting on part gives one more piece than matches, e.g. two markers give three pieces
        /// and a count of 2.
        /// </summary>
        protected static int Count(string text, string part) => text.Split(part).Length - 1;

        /// <summary>
        /// Alternates a tap and a 0.3 s wait n times, e.g. n = 2 gives tap, wait 0.3, tap, wait
        /// 0.3; the wait lets each tap get past the weapon's fire timer.
        /// </summary>
        protected static string[] Taps(int n) => Enumerable.Repeat(new[] { "tap", "wait 0.3" }, n).SelectMany(c => c).ToArray();

        protected static string Said(System.Action action)
        {
            TextWriter old = System.Console.Out;
            var writer = new StringWriter();
            System.Console.SetOut(writer);
            // The finally puts back the previous writer even if the action throws, so GameTest's
            // writer keeps receiving later output.
            try { action(); } finally { System.Console.SetOut(old); }
            return writer.ToString();
        }
    }

    public class PlayTests : RunTest
    {
        [Fact]
        public void RunRisesByItselfAndATapFiresClimbsAndScores()
        {
            // With the pickups hidden, the gun rises more than 1 m in 0.2 s on its own, and the
            // pistol starts with 8 rounds.
            Begin();
            ClearPickups();
            float start = Gun.GetPosition().y;
            Run("wait 0.2");
            Assert.True(Gun.GetPosition().y > start + 1);
            Assert.Equal("8", Shown("Canvas/Hud/Ammo"));

            // A shot plays the pistol sound and costs one round.
            Assert.Contains("[sound pistol.wav]", Run("tap"));
            Assert.Equal("7", Shown("Canvas/Hud/Ammo"));
            Run("wait 0.8");
            float y = Gun.GetPosition().y;
            // After 0.8 s the gun is above 8 m, and the score shown is its height in whole metres,
            // allowing one less.
            Assert.True(y > 8, "above the 7.3 m of the impulse alone: " + y);
            Assert.InRange(int.Parse(Shown("Canvas/Hud/Score")), (int)y - 1, (int)y);
            Assert.True(Find<Camera>().transform.position.y > 8);
        }

        [Fact]
        public void RifleFiresWhileHeldAtItsRate()
        {
            // Pinned, the rifle fires for as long as the hold lasts: 7 to 11 shots in one second
            // from 30 rounds, and none after release.
            Begin(1);
            Pin();
            string output = Run("hold 1");
            int shots = Count(output, "[sound rifle.wav]");
            Assert.InRange(shots, 7, 11);
            Assert.Equal((30 - shots).ToString(), Shown("Canvas/Hud/Ammo"));
            Assert.DoesNotContain("rifle.wav", Run("wait 0.5"));
        }

        /// <summary>
        /// Replaces every touch with a single finger of that id and phase.
        /// </summary>
        private static void Finger(int id, TouchPhase phase) => Input.touches = new[] { new Touch { fingerId = id, phase = phase } };

        [Fact]
        public void AHoldFollowsItsFingerByIdAndEndsWhenCancelled()
        {
            // Finger 1 alone, as when finger 0 has lifted: its id is not its index.
            Begin(1);
            // Finger 1 is the only touch, so it sits at index 0; holding it fires the rifle 3 to 6
            // times in 0.5 s.
            Pin();
            Finger(1, TouchPhase.Began);
            Run("wait 0.02");
            Finger(1, TouchPhase.Stationary);
            Assert.InRange(Count(Run("wait 0.5"), "[sound rifle.wav]"), 3, 6);
            // A Canceled phase ends the hold as a lift does: no more shots and no exception once
            // the touches are empty.
            Finger(1, TouchPhase.Canceled);
            Run("wait 0.02");
            Input.touches = new Touch[0];
            string after = Run("wait 0.5");
            Assert.DoesNotContain("rifle.wav", after);
            Assert.DoesNotContain("Exception", after);

            // Clears the managers, as the constructor does, before a second run is loaded in the
            // same test.
            ManagersList.RemoveAll();
            Begin();
            Pin();
            // With the pistol a Began touch fires once; after Ended and 0.3 s a tap fires again,
            // so the touch left nothing behind that blocks firing.
            Finger(1, TouchPhase.Began);
            Assert.Contains("[sound pistol.wav]", Run("wait 0.02"));
            Finger(1, TouchPhase.Ended);
            Run("wait 0.02");
            Input.touches = new Touch[0];
            Assert.Contains("[sound pistol.wav]", Run("wait 0.3", "tap"));
        }

        [Fact]
        public void EmptyMagazineGivesNoAmmoAndRedFlash()
        {
            Begin();
            Pin();
            // Eight spaced taps empty the pistol exactly; the ninth plays the no-ammo sound
            // instead of a shot and starts the red flash.
            Assert.Equal(8, Count(Run(Taps(8)), "[sound pistol.wav]"));
            Assert.Equal("0", Shown("Canvas/Hud/Ammo"));
            string output = Run("tap");
            Assert.Contains("[sound noammo.wav]", output);
            Assert.DoesNotContain("pistol.wav", output);
            Assert.Equal("animator redflashbanganimation", Screen("Canvas/Flashbang"));
        }

        [Fact]
        public void LeavingTheRightEdgeBringsTheGunInOnTheLeft()
        {
            Begin();
            // Moving right at 4 m/s from x = 5, the gun crosses the right edge within 0.1 s and a
            // second copy shows.
            Gun.SetPosition(new Vector3(5, 0, 0));
            Gun.GetRigidbody().velocity = new Vector3(4, 0, 0);
            Run("wait 0.1");
            var guns = Active<Weapon>().Select(g => g.transform.position).OrderBy(p => p.x).ToList();
            Assert.Equal(2, guns.Count);
            // The two copies sit 11.25 apart on x and at the same height.
            Assert.Equal(11.25f, guns[1].x - guns[0].x, 2);
            Assert.Equal(guns[1].y, guns[0].y, 3);

            // A second later only one copy remains, now on the left side between x = -4 and -1.
            Run("wait 1");
            guns = Active<Weapon>().Select(g => g.transform.position).ToList();
            Assert.Single(guns);
            Assert.InRange(guns[0].x, -4f, -1f);
        }
    }

    public class LevelTests : RunTest
    {
        [Fact]
        public void PickupsStartAboveTheFirstZoneBorder()
        {
            Begin();
            // At least 20 pickups are active at start, none below 6 m.
            var heights = Active<PoolablePickup>().Select(g => g.transform.position.y).ToList();
            Assert.True(heights.Count >= 20);
            Assert.True(heights.Min() >= 6);
        }

        [Fact]
        public void FiveZonesAheadAndPassingTheMiddleRecyclesTheOldest()
        {
            ZoneBlueprint line = Data.PlainBlueprints()[0]; // five coins, 0 to 8 m
            // Both blueprint lists hold only that line, so every zone is the same five coins and
            // zones can be told apart by counting.
            Begin(0, () =>
            {
                LevelRandomizer randomizer = Find<LevelRandomizer>();
                randomizer.ZonesBlueprints = new List<ZoneBlueprint> { line };
                randomizer.ZonesBlueprintsWithSprings = new List<ZoneBlueprint> { line };
            });
            Pin();
            // Five zones of five coins give 25; sorted by height, indices 5, 10 and 24 are the
            // second zone's first coin, the middle zone's first coin and the top coin.
            var coins = Active<Coin>().Select(g => g.transform.position.y).OrderBy(y => y).ToList();
            Assert.Equal(25, coins.Count);
            Assert.Equal(6, coins[0], 3);
            float secondZone = coins[5], middleZone = coins[10], top = coins[24];

            // Passing the middle zone recycles the lowest zone to the top: the lowest coin is then
            // the old second zone's, and coins 20 to 24 lie above the old top.
            Gun.SetPosition(new Vector3(-4, middleZone + 0.5f, 0));
            Run("wait 0.1");
            coins = Active<Coin>().Select(g => g.transform.position.y).OrderBy(y => y).ToList();
            Assert.Equal(25, coins.Count);
            Assert.Equal(secondZone, coins[0], 3);
            Assert.True(coins[20] > top);
        }

        [Fact]
        public void DistanceInscriptionsEveryFiftyMetres()
        {
            Begin();
            Pin();
            // The three inscriptions start at 50, 100 and 150 M.
            Assert.Equal(new[] { "50 M", "100 M", "150 M" }, new[] { 0, 1, 2 }.Select(i => Shown("Inscription" + i)));
            // Passing 150 m moves the lowest one, Inscription0, up to 200 M at y = 200, while
            // Inscription1 stays at 100 M.
            Gun.SetPosition(new Vector3(-4, 151, 0));
            Run("wait 0.1");
            Assert.Equal("200 M", Shown("Inscription0"));
            Assert.Equal(200, GameObjectNamed("Inscription0").transform.position.y, 3);
            Assert.Equal("100 M", Shown("Inscription1"));
        }

        private static GameObject GameObjectNamed(string name) => Engine.SceneObjects(true).First(g => g.name == name);

        [Fact]
        public void BestMarkerFromTheFirstRunAndLastAfterARestart()
        {
            PlayerPrefs.SetInt("bestScore", 100);
            Begin();
            // The best marker shows the saved best and stands at that height.
            Assert.Equal("BEST: 100", Shown("BestInscription"));
            Assert.Equal(100, GameObjectNamed("BestInscription").transform.position.y, 3);
            ClearPickups();
            Run("wait 0.5");
            Fall();
            Run("wait 0.1");
            // The score the reset screen showed for the run that just ended.
            string score = Shown("Canvas/ResetGame/Score");
            Run("click GameController.ResetGame", "wait 0.05");
            // After the reset the best marker is unchanged, and the last marker shows that score
            // at that height.
            Assert.Equal("BEST: 100", Shown("BestInscription"));
            Assert.Equal(100, GameObjectNamed("BestInscription").transform.position.y, 3);
            Assert.Equal("LAST: " + score, Shown("LastInscription"));
            Assert.Equal(int.Parse(score), GameObjectNamed("LastInscription").transform.position.y, 3);
        }
    }

    public class PickupTests : RunTest
    {
        [Fact]
        public void CoinAddsOneWithParticlesAndSoundThatGoBack()
        {
            // Collecting a coin: 300 + 1 shows 301, the coin is deactivated, and one particle
            // effect appears at its place.
            PlayerPrefs.SetInt("coins", 300);
            Begin();
            Pin();
            Coin coin = Put<Coin>(Level.CoinPrefab);
            Assert.Contains("[sound coin.wav]", Run("wait 0.05"));
            Assert.Equal("301$", Shown("Canvas/Coins"));
            Assert.False(coin.gameObject.activeSelf);
            GameObject particles = Assert.Single(Active<CoinPickupParticle>());
            Assert.Equal(coin.transform.position, particles.transform.position);
            // The particle effect goes back within 0.6 s.
            Run("wait 0.6");
            Assert.Empty(Active<CoinPickupParticle>());
        }

        [Fact]
        public void AmmoAddsHalfAMagazineUpToAFullOne()
        {
            Begin();
            Pin();
            // Five shots leave 3; an ammo pickup adds 4 for 7.
            Run(Taps(5));
            Assert.Equal("3", Shown("Canvas/Hud/Ammo"));
            Put<Ammo>(Level.AmmoPrefab);
            Assert.Contains("[sound reload.wav]", Run("wait 0.05"));
            Assert.Equal("7", Shown("Canvas/Hud/Ammo"));
            Assert.Single(Active<AmmoPickupParticle>());
            Run("wait 0.6");
            Assert.Empty(Active<AmmoPickupParticle>());
            // A second pickup would give 11 but stops at the full 8.
            Put<Ammo>(Level.AmmoPrefab);
            Run("wait 0.05");
            Assert.Equal("8", Shown("Canvas/Hud/Ammo"));
        }

        [Fact]
        public void SpringboardBoostsOnceUntilPlacedAgain()
        {
            Begin();
            ClearPickups();
            // Falling at 5 m/s, the gun meets a springboard: sound, a 46 ms buzz, upward speed
            // above 10, a camera shake and one impact effect.
            Gun.GetRigidbody().velocity = new Vector3(0, -5, 0);
            Springboard spring = Put<Springboard>(Level.SpringboardsPrefab);
            string output = Run("wait 0.05");
            Assert.Contains("[sound springimpact.wav]", output);
            Assert.Contains("[buzz 46 ms]", output);
            Assert.True(Gun.GetRigidbody().velocity.y > 10);
            Assert.NotEqual(Vector3.zero, Find<Camera>().transform.localPosition);
            Assert.Single(Active<SpringboardImpactParticles>());

            // 0.3 s later the gun is put back on the same springboard and gets no second boost;
            // the effect has also gone.
            Run("wait 0.3");
            Gun.SetPosition(spring.transform.position);
            Assert.DoesNotContain("springimpact", Run("wait 0.05"));
            Run("wait 0.3");
            Assert.Empty(Active<SpringboardImpactParticles>());

            // Placing the springboard again re-arms it, so the next touch boosts once more.
            Gun.SetPosition(spring.transform.position + new Vector3(0, 5, 0));
            Run("wait 0.05");
            spring.Place(Gun.GetPosition(), Quaternion.identity);
            Assert.Contains("[sound springimpact.wav]", Run("wait 0.05"));
        }

        [Fact]
        public void TricksterPushesAndSpinsWithFlashSoundAndBuzz()
        {
            Begin();
            ClearPickups();
            // A trickster sends the gun sideways faster than 5 m/s with a spin, plays its sound,
            // buzzes 78 ms, flashes, shakes the camera and is deactivated.
            Trickster trickster = Put<Trickster>(Level.TricksterPrefab);
            string output = Run("wait 0.05");
            Assert.Contains("[sound trickster.wav]", output);
            Assert.Contains("[buzz 78 ms]", output);
            Assert.Equal("animator flashbanganimation", Screen("Canvas/Flashbang"));
            Assert.False(trickster.gameObject.activeSelf);
            Assert.True(Mathf.Abs(Gun.GetRigidbody().velocity.x) > 5);
            Assert.NotEqual(0f, Gun.GetRigidbody().angularVelocity.z);
            Assert.NotEqual(Vector3.zero, Find<Camera>().transform.localPosition);
        }
    }

    // The end of a run, claims, restarts and GameController's rewards
    public class EndTests : RunTest
    {
        /// <summary>
        /// Starts with 300 saved coins, puts n coins on the pinned gun so all are collected, then
        /// falls; returns what the end printed.
        /// </summary>
        private string EndWithCoins(int coins)
        {
            PlayerPrefs.SetInt("coins", 300);
            Begin();
            Pin();
            for (int i = 0; i < coins; i++) Put<Coin>(Level.CoinPrefab);
            Run("wait 0.05");
            Fall();
            return Run("wait 0.1");
        }

        [Fact]
        public void FallingEndsTheRunOnceAndSavesTheNewBest()
        {
            // A best of 2 is low enough that half a second of rising beats it.
            PlayerPrefs.SetInt("bestScore", 2);
            Begin();
            ClearPickups();
            Run("wait 0.5");
            Fall();
            string output = Run("wait 0.1");
            // The end shakes the camera, plays its sound once, buzzes 88 ms once, and turns the
            // weapons off so a tap fires nothing.
            Assert.NotEqual(Vector3.zero, Find<Camera>().transform.localPosition);
            output += Run("wait 1");
            Assert.Equal(1, Count(output, "[sound endgame.wav]"));
            Assert.Equal(1, Count(output, "[buzz 88 ms]"));
            Assert.Empty(Active<Weapon>());
            Assert.DoesNotContain("pistol.wav", Run("tap"));
            Gun.MakeActive(); // the gun brought back and dropped again: no second end
            Gun.SetPosition(new Vector3(0, 30, 0));
            Run("wait 0.05");
            Fall();
            Assert.DoesNotContain("endgame", Run("wait 0.1"));
            // The score is at least 3, above the best of 2, so it is shown and saved as the new
            // best, and the HUD is hidden.
            int score = int.Parse(Shown("Canvas/ResetGame/Score"));
            Assert.True(score >= 3);
            Assert.Equal("BEST SCORE " + score, Shown("Canvas/ResetGame/BestScore"));
            Assert.Equal(score, PlayerPrefs.GetInt("bestScore"));
            Assert.Null(Screen("Canvas/Hud/Ammo"));
        }

        [Fact]
        public void ALowerScoreKeepsTheBest()
        {
            PlayerPrefs.SetInt("bestScore", 100);
            // A score of 0 under a best of 100 leaves the best shown and saved unchanged.
            EndWithCoins(0);
            Assert.Equal("0", Shown("Canvas/ResetGame/Score"));
            Assert.Equal("BEST SCORE 100", Shown("Canvas/ResetGame/BestScore"));
            Assert.Equal(100, PlayerPrefs.GetInt("bestScore"));
        }

        [Fact]
        public void ClaimKeepsTheRunsCoins()
        {
            // The run's coins wait for a claim: the claim button offers 3 while the saved balance
            // stays 300 and the score screen is hidden.
            EndWithCoins(3);
            Assert.Equal("CLAIM 3$", Shown("Canvas/ClaimReward/ClaimSimple/Text"));
            Assert.Null(Screen("Canvas/ResetGame/Score"));
            Assert.Equal(300, PlayerPrefs.GetInt("coins"));
            // Claiming adds 3 for 303 and moves on to the score screen.
            Run("click ClaimReward.ClaimSimpleReward");
            Assert.Equal(303, PlayerPrefs.GetInt("coins"));
            Assert.Equal("303$", Shown("Canvas/Coins"));
            Assert.Equal("0", Shown("Canvas/ResetGame/Score"));
            Assert.Null(Screen("Canvas/ClaimReward/ClaimSimple/Text"));
        }

        [Fact]
        public void ClaimXShowsAnAdAndMultiplies()
        {
            EndWithCoins(3);
            string offer = Shown("Canvas/ClaimReward/ClaimX/Text");
            // The offer reads CLAIM X<x> <3x>$; the second word minus its X gives x, e.g. CLAIM X4
            // 12$ gives 4.
            int x = int.Parse(offer.Split(' ')[1].Substring(1));
            Assert.Contains(x, new[] { 2, 4, 6 });
            Assert.Equal("CLAIM X" + x + " " + 3 * x + "$", offer);
            // The ad plays to the end and the saved coins become 300 + 3x.
            Assert.Contains("[ad] rewardedVideo shown to the end", Run("click ClaimReward.ClaimXReward"));
            Assert.Equal(300 + 3 * x, PlayerPrefs.GetInt("coins"));
            Assert.Equal(300 + 3 * x + "$", Shown("Canvas/Coins"));
            Assert.Equal("0", Shown("Canvas/ResetGame/Score"));
        }

        [Fact]
        public void NoAdReadyShowsNoConnectionAndClaimsPlainly()
        {
            // With no ad ready the X button reads NO CONNECTION and pressing it claims the plain 2
            // coins without showing an ad.
            Advertisement.Ready = false;
            EndWithCoins(2);
            Assert.Equal("NO CONNECTION", Shown("Canvas/ClaimReward/ClaimX/Text"));
            Assert.DoesNotContain("[ad]", Run("click ClaimReward.ClaimXReward"));
            Assert.Equal(302, PlayerPrefs.GetInt("coins"));
            Assert.Equal("0", Shown("Canvas/ResetGame/Score"));
        }

        [Fact]
        public void ResetGameStartsANewRunInTheSameScene()
        {
            Begin();
            ClearPickups();
            Run("tap", "wait 0.5");
            Fall();
            Run("wait 0.1");
            // ResetGame stays in GameScene and rebuilds the run: full ammo, score 0, one gun near
            // the origin, pickups again and the camera low.
            Run("click GameController.ResetGame", "wait 0.1");
            Assert.Equal("GameScene", Engine.ActiveScene);
            Assert.Null(Screen("Canvas/ResetGame/Score"));
            Assert.Equal("8", Shown("Canvas/Hud/Ammo"));
            Assert.Equal("0", Shown("Canvas/Hud/Score"));
            Vector3 gun = Assert.Single(Active<Weapon>()).transform.position;
            Assert.Equal(0, gun.x, 3);
            Assert.InRange(gun.y, 0.1f, 2f);
            Assert.True(Active<PoolablePickup>().Count >= 20);
            Assert.InRange(Find<CameraFollow>().transform.position.y, 3f, 4.5f);
            // The new run fires and can end again with the end sound.
            Assert.Contains("[sound pistol.wav]", Run("tap"));
            Fall();
            Assert.Contains("[sound endgame.wav]", Run("wait 0.1"));
        }

        [Fact]
        public void BackToMenuLoadsTheMenu()
        {
            Begin();
            // BackToMenu prints the scene change and loads MenuScene.
            Assert.Contains("[scene MenuScene]", Run("click GameController.BackToMenu", "wait 0.1"));
            Assert.Equal("MenuScene", Engine.ActiveScene);
        }
    }

    // Audio and AudioManager's rules
    public class AudioTests : RunTest
    {
        [Fact]
        public void AudioLoadsEverySoundAndPlaysByName()
        {
            // Initialization prints its success, and every sound listed in Data.Sounds plays by
            // name.
            Assert.Contains("AudioManager initialized", Begin());
            foreach (SoundFX sound in Data.Sounds())
                Assert.Contains("[sound " + sound.Name + ".wav]", Run("click AudioManager.PlaySound " + sound.Name));
            Assert.Contains("[sound pistol.wav]", Run("tap"));
            // An unknown name plays nothing.
            Assert.DoesNotContain("[sound", Run("click AudioManager.PlaySound nosuchsound"));
        }

        [Fact]
        public void InterruptibleSoundsStopAndReleaseSilences()
        {
            Begin();
            AudioManager audio = Find<AudioManager>();
            int stream = 0;
            // PlayInterruptibleSound returns a stream id other than -1, and stopping that id
            // prints it.
            Assert.Contains("[sound reload.wav]", Said(() => stream = audio.PlayInterruptibleSound("reload")));
            Assert.NotEqual(-1, stream);
            Assert.Contains("[sound stream " + stream + " stopped]", Said(() => audio.InterruptSound(stream)));
            // An unknown name gives -1, and stopping -1 prints nothing.
            Assert.Equal(-1, audio.PlayInterruptibleSound("nosuchsound"));
            Assert.Equal("", Said(() => audio.InterruptSound(-1)));
            // After ReleaseResources a known sound no longer plays.
            Run("click AudioManager.ReleaseResources");
            Assert.DoesNotContain("[sound coin.wav]", Run("click AudioManager.PlaySound coin"));
        }

        [Fact]
        public void MissingSoundFileFailsInitialization()
        {
            // One sound whose file cannot be loaded makes the AudioManager fail, and
            // GameplayUIManager then does not initialize, so the HUD never shows.
            string output = Begin(0, () =>
            {
                AudioManager audio = Find<AudioManager>();
                audio.Sounds = audio.Sounds.Append(Data.Sound("nosuchsound")).ToArray();
            });
            Assert.Contains("failed to load sound", output);
            Assert.Contains("AudioManager failed to initialize", output);
            Assert.DoesNotContain("GameplayUIManager initialized", output);
            Assert.Null(Screen("Canvas/Hud/Ammo"));
        }

        [Fact]
        public void SoundOffSilencesUntilTurnedOn()
        {
            // With sound saved off, a shot still buzzes but plays no sound, and
            // PlayInterruptibleSound gives -1.
            PlayerPrefs.SetInt("soundOn", 0);
            Begin();
            Pin();
            string output = Run("tap", "click AudioManager.PlaySound coin");
            Assert.Contains("[buzz", output);
            Assert.DoesNotContain("[sound", output);
            Assert.Equal(-1, Find<AudioManager>().PlayInterruptibleSound("coin"));
            // SetSound true saves soundOn = 1 and sounds play again.
            Run("click AudioManager.SetSound true");
            Assert.Equal(1, PlayerPrefs.GetInt("soundOn"));
            Assert.Contains("[sound coin.wav]", Run("click AudioManager.PlaySound coin"));
        }
    }

    public class PoolTests : RunTest
    {
        [Fact]
        public void PoolHandsOutInRingOrderAndNullWhenEmpty()
        {
            Bare();
            // A pool of 3 hands out three distinct active tokens, then null.
            var pool = new ObjectPool<Token>(new GameObject("Token").AddComponent<Token>().gameObject, 3);
            Token a = pool.GetInstance(), b = pool.GetInstance(), c = pool.GetInstance();
            Assert.Equal(3, new[] { a, b, c }.Distinct().Count());
            Assert.True(a.gameObject.activeSelf && b.gameObject.activeSelf && c.gameObject.activeSelf);
            Assert.Null(pool.GetInstance());
            // Returned tokens are deactivated and handed out again in the order they were
            // returned, b before a.
            pool.ReturnToPool(b);
            pool.ReturnToPool(a);
            Assert.False(b.gameObject.activeSelf);
            Assert.Same(b, pool.GetInstance());
            Assert.Same(a, pool.GetInstance());
            Assert.Null(pool.GetInstance());
        }

        [Fact]
        public void ReturnsPastCapacityAreIgnored()
        {
            Bare();
            // With capacity 2 and both instances still in the pool, a foreign return is ignored:
            // it stays active and is never handed out.
            var pool = new ObjectPool<Token>(new GameObject("Token").AddComponent<Token>().gameObject, 2);
            Token extra = new GameObject("Extra").AddComponent<Token>();
            pool.ReturnToPool(extra);
            Assert.True(extra.gameObject.activeSelf);
            Token a = pool.GetInstance(), b = pool.GetInstance();
            Assert.NotSame(extra, a);
            Assert.NotSame(extra, b);
            Assert.Null(pool.GetInstance());
        }

        [Fact]
        public void QueueKeepsOrderDropsWhenFullAndGivesDefaultWhenEmpty()
        {
            // With capacity 3 the fourth enqueue is dropped, and dequeuing when empty gives the
            // type's default: 0 for int, null for string.
            var queue = new SimpleQueue<int>(3);
            foreach (int i in new[] { 1, 2, 3, 4 }) queue.Enqueue(i);
            Assert.Equal(new[] { 1, 2, 3, 0 }, new[] { queue.Dequeue(), queue.Dequeue(), queue.Dequeue(), queue.Dequeue() });
            // After emptying, the queue accepts new items again and keeps their order.
            queue.Enqueue(5);
            queue.Enqueue(6);
            Assert.Equal(new[] { 5, 6 }, new[] { queue.Dequeue(), queue.Dequeue() });
            Assert.Null(new SimpleQueue<string>(2).Dequeue());
        }
    }

    public class RandomizerTests : RunTest
    {
        private LevelRandomizer Randomizer()
        {
            // A bare level randomizer with the data blueprints; ResetValues sets its chances to
            // their starting values.
            Bare();
            var randomizer = new GameObject("Level").AddComponent<LevelRandomizer>();
            randomizer.ZonesBlueprints = Data.PlainBlueprints();
            randomizer.ZonesBlueprintsWithSprings = Data.SpringBlueprints();
            randomizer.ResetValues();
            return randomizer;
        }

        [Fact]
        public void AmmoChanceStepsDownToItsFloorAndBackUpNeverTwiceInARow()
        {
            LevelRandomizer r = Randomizer();
            bool Place()
            {
                // Whenever ammo is placed the very next call must refuse, so ammo never comes
                // twice in a row.
                bool placed = r.PlaceAmmo();
                if (placed) Assert.False(r.PlaceAmmo());
                return placed;
            }
            // After the first call the chance is 90 and PofDecresing is 3.
            Place();
            Assert.Equal(90, r.CurrentAmmoSpawnP);
            Assert.Equal(3, r.PofDecresing);
            var chances = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                r.PofDecresing = 101; // the next step surely lowers the chance
                Place();
                chances.Add(r.CurrentAmmoSpawnP);
            }
            // The chance steps down by 15 from 90 to its floor of 30, then the step after the
            // floor goes back up to 60.
            Assert.Equal(new[] { 75, 60, 45, 30, 60 }, chances);
        }

        [Fact]
        public void TricksterChanceRisesAndNeverComesTwiceInARow()
        {
            LevelRandomizer r = Randomizer();
            // With the default settings the first nine calls never give a trickster.
            for (int i = 0; i < 9; i++) Assert.False(r.GenerateTrickster());

            r = Randomizer();
            // With the maximum at 100 and a rise every zone, tricksters never come twice in a row,
            // and from call 280 on the results strictly alternate.
            r.MaxTricksterProb = 100;
            r.ZonesToInreaseTricksterProb = 1;
            var results = Enumerable.Range(0, 300).Select(_ => r.GenerateTrickster()).ToList();
            for (int i = 1; i < results.Count; i++) Assert.False(results[i] && results[i - 1]);
            for (int i = 280; i < 300; i++) Assert.NotEqual(results[i], results[i - 1]);
        }

        [Fact]
        public void NoBlueprintTwiceInARow()
        {
            LevelRandomizer r = Randomizer();
            ZoneBlueprint previous = null;
            for (int i = 0; i < 500; i++)
            {
                // Over 500 picks the same blueprint never comes twice in a row.
                ZoneBlueprint next = r.SelectBlueprint();
                Assert.NotSame(previous, next);
                previous = next;
            }
        }
    }

    public class WeaponRuleTests : RunTest
    {
        [Fact]
        public void ShotsWaitForTheTimerUnlessAmmoIsPickedUp()
        {
            Begin();
            Pin();
            // Two quick taps fire once: 8 becomes 7.
            Assert.Equal(1, Count(Run("tap", "tap"), "[sound pistol.wav]"));
            Assert.Equal("7", Shown("Canvas/Hud/Ammo"));
            // After 0.25 s the timer lets the next tap fire, 7 to 6.
            Assert.Contains("[sound pistol.wav]", Run("wait 0.25", "tap"));
            // Picking up ammo (6 + 4 capped at 8) lets a tap fire after only 0.05 s, leaving 7.
            Put<Ammo>(Level.AmmoPrefab);
            Assert.Contains("[sound pistol.wav]", Run("wait 0.05", "tap"));
            Assert.Equal("7", Shown("Canvas/Hud/Ammo"));
        }

        [Fact]
        public void EmptyTriggerPullsAlsoWaitForTheTimer()
        {
            Begin();
            Pin();
            Run(Taps(8));
            // Once the magazine is empty, two quick taps also give only one no-ammo sound, and the
            // next comes after 0.25 s.
            Assert.Equal(1, Count(Run("tap", "tap"), "[sound noammo.wav]"));
            Assert.Contains("[sound noammo.wav]", Run("wait 0.25", "tap"));
        }

        [Fact]
        public void CameraSwitchesBetweenRisingAndFalling()
        {
            Bare();
            var follow = new GameObject("Rig").AddComponent<CameraFollow>();
            follow.MovingUpOffset = 3;
            follow.MovingUpSmoothTime = 0.3f;
            follow.MovingDownOffset = 2;
            follow.MovingDownSmoothTime = 1.5f;
            // Initialize places the rig at the up offset above 0, so it starts at 3.
            follow.Initialize();
            // Checks the rig's height within 0.15 of y.
            void At(float y) => Assert.InRange(follow.transform.position.y, y - 0.15f, y + 0.15f);
            At(3);
            follow.MoveCamera(5);
            Run("wait 3");
            At(8); // rising: 3 above the highest
            follow.MoveCamera(4);
            Run("wait 6");
            At(7); // falling: 2 above the last high
            // Falling to 1 the camera settles at 3, 2 above.
            follow.MoveCamera(1);
            Run("wait 0.5");
            Assert.True(follow.transform.position.y > 4); // falling is slow
            // Six more seconds let the 1.5 s smooth time finish.
            Run("wait 6");
            At(3);
            // A new high of 6 after 2 switches back to rising: 6 + 3 gives 9.
            follow.MoveCamera(2);
            follow.MoveCamera(6);
            Run("wait 3");
            At(9);
        }

        [Fact]
        public void BulletsRicochetOffTheSidesAndTopAndGoBackAtTheBottom()
        {
            Begin();
            Pin();
            Bullet bullet = Bullet.Pool.GetInstance();
            // Fires right from x = 5.5 toward x = 10 at height 3.
            bullet.Setup(new Vector3(5.5f, 3, 0), new Vector3(10, 3, 0));
            // Within 0.02 s it hits the right side and ricochets: the sound plays, the bullet sits
            // near x = 6 and one impact effect stands at x = 5.625.
            Assert.Contains("[sound ricochet", Run("wait 0.02"));
            Assert.Equal(6, bullet.transform.position.x, 1);
            Assert.Equal(3, bullet.transform.position.y, 3);
            Assert.Equal(5.625f, Assert.Single(Active<BulletImpactParticle>()).transform.position.x, 3);
            Run("wait 0.1");
            Assert.True(bullet.gameObject.activeSelf);
            Assert.Equal(3, bullet.transform.position.x, 1); // heading left now
            // After two more seconds the bullet has gone back to the pool.
            Run("wait 2");
            Assert.False(bullet.gameObject.activeSelf);

            bullet = Bullet.Pool.GetInstance();
            // The test takes 10 above the camera's y as the top edge.
            float top = Find<CameraFollow>().GetCameraY() + 10;
            // Fired upward from just below that edge, the bullet ricochets and comes back down
            // between 2 and 3.5 below it.
            bullet.Setup(new Vector3(0, top - 0.2f, 0), new Vector3(0, top + 10, 0));
            Assert.Contains("[sound ricochet", Run("wait 0.02"));
            Run("wait 0.1");
            Assert.True(bullet.gameObject.activeSelf);
            Assert.InRange(bullet.transform.position.y, top - 3.5f, top - 2); // heading down now

            bullet = Bullet.Pool.GetInstance();
            // Fired downward, the bullet goes back within 0.5 s and leaves an impact effect at 10
            // below the camera's y.
            bullet.Setup(new Vector3(0, 0, 0), new Vector3(1, -10, 0));
            Run("wait 0.5");
            Assert.False(bullet.gameObject.activeSelf);
            float bottom = Find<CameraFollow>().GetCameraY() - 10;
            Assert.Contains(Active<BulletImpactParticle>(), g => Mathf.Abs(g.transform.position.y - bottom) < 0.05f);
        }
    }
}
