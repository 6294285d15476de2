/*
 * Tests the title scene's sounds and animator triggers, its menu pages, level and avatar
 * selection, the camera zoom into scenes, the in-level UI buttons and the audio singletons that
 * outlive scene loads. Each fact builds its objects with Title.Build or by hand. It drives them
 * with Host clicks, Host.Frame steps and SendMessage calls naming animation events, then checks
 * audio sources, animator parameters, PlayerPrefs and the active scene name. Scene changes are
 * awaited by stepping frames until the scene name changes, up to 300 frames, so a load that never
 * happens ends in a failed assertion rather than a hang.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests : HostTest
{
    public TitleTests() : base("GameTitle") { }

    [Fact]
    public void TitleScreenPlaysItsSoundsSetsItsTriggersAndLoadsScenes()
    {
        Title t = Title.Build();
        Host.Click(new Vector2(10, 10));
        Host.Frame();
        Assert.True(t.uiSound.isPlaying && t.uiSound.clip == t.controller.selectSound && t.animator.GetBool("TouchScreenTrigger"));
        // Stopping the sound and resetting the trigger first means the next assertion can only
        // pass if the second click plays nothing and sets nothing, so the touch reaction happens
        // once.
        t.uiSound.Stop();
        t.animator.ResetTrigger("TouchScreenTrigger");
        Host.Click(new Vector2(10, 10));
        Host.Frame();
        Assert.False(t.uiSound.isPlaying || t.animator.GetBool("TouchScreenTrigger"));

        t.title.SendMessage("TitleStartToIdle");
        Assert.True(t.bgm.isPlaying && t.bgm.clip == t.controller.titleBGM);
        t.bgm.Stop();
        // After the music is stopped, a second TitleStartToIdle must not restart it, so the title
        // music starts only once.
        t.title.SendMessage("TitleStartToIdle");
        Assert.False(t.bgm.isPlaying);
        t.title.SendMessage("GameStart");
        Assert.True(t.bgm.isPlaying && t.bgm.clip == t.controller.levelBGM);
        // The event OpenMainMenu is checked below through the trigger named MainMenu, not a
        // trigger with its own name.
        foreach (string animationEvent in new[] { "OpenMainMenu", "ZoomCamera", "LevelStart", "ThankYouDone" })
        {
            t.title.SendMessage(animationEvent);
        }
        // GameStart set levelBGM playing, and one of these four events must stop it.
        Assert.False(t.bgm.isPlaying);
        Assert.All(new[] { "MainMenu", "ZoomCamera", "LevelStart", "ThankYouDone" }, trigger => Assert.True(t.animator.GetBool(trigger)));

        t.title.SendMessage("LoadGameOverScene");
        // One frame is enough for the scene load to show in the active scene.
        Host.Frame();
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TitleBallSpinsUntilALevelIsSelected()
    {
        Title t = Title.Build();
        // Ten frames give the ball time to turn away from identity, so a nonzero angle shows it
        // spins.
        Frames(10);
        Assert.True(Quaternion.Angle(Quaternion.identity, t.ball.rotation) > 0);
        t.animator.Play("LevelSelected");
        Host.Frame();
        // An angle of exactly 0 means the ball's rotation is set back to identity, not merely
        // slowed.
        Assert.Equal(0, Quaternion.Angle(Quaternion.identity, t.ball.rotation));
    }

    [Fact]
    public void MainMenuButtonsSwapThePage()
    {
        Title t = Title.Build();
        Host.Frame();
        Assert.NotNull(t.content.GetChild(0).GetComponent<LevelSelectionAdapter>());
        Assert.Equal("Level", t.menuTitle.text);
        Assert.False(t.dialog.gameObject.activeSelf);

        Title.Click(t.avatarButton);
        Host.Frame();
        // Exactly one child shows the level page was replaced rather than kept next to the new
        // page.
        Assert.Equal(1, t.content.childCount);
        Assert.NotNull(t.content.GetChild(0).GetComponent<AvatarSelectionAdpater>());
        Assert.Equal("Avatar", t.menuTitle.text);
        Assert.True(t.dialog.gameObject.activeSelf);

        Title.Click(t.settingButton);
        Host.Frame();
        Assert.Equal("Setting", t.menuTitle.text);
        Assert.False(t.dialog.gameObject.activeSelf);
    }

    [Fact]
    public void OpenLevelIsChosenAndZoomedInto()
    {
        // With OpenedLevel at 1, levels 0 and 1 count as open and level 2 as locked. The locked
        // entry is drawn at alpha 0.5, and only level 1 gets the registered preview sprite.
        PlayerPrefs.SetInt("OpenedLevel", 1);
        Sprite preview = new Sprite();
        Host.resources["_LevelPreview/Level1_preview"] = preview;
        Title t = Title.Build(3);
        Host.Frame();
        Transform entries = t.Entries();
        Assert.Equal(new[] { "Level0", "Level1", "Level2" }, Enumerable.Range(0, entries.childCount).Select(i => entries.GetChild(i).Find("Level Text").GetComponent<Text>().text));
        Assert.True(entries.GetChild(1).Find("Level Image").GetComponent<Image>().sprite == preview);
        Assert.Equal(0.5f, entries.GetChild(2).Find("Level Image").GetComponent<Image>().color.a);

        // Clicking locked level 2 leaves LevelSelected unset, while open level 1 sets it.
        Title.Click(entries.GetChild(2));
        Assert.False(t.animator.GetBool("LevelSelected"));
        Title.Click(entries.GetChild(1));
        Assert.True(t.animator.GetBool("LevelSelected"));

        t.animator.Play("LevelSelected");
        t.title.SendMessage("ZoomCamera");
        t.animator.Play("ZoomCamera");
        for (int frame = 0; frame < 300 && SceneManager.GetActiveScene().name == "GameTitle"; frame++)
        {
            Host.Frame();
        }
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ZoomOnGameOverClosesInThenLoadsTheTitle()
    {
        Host.Reset("GameOver");
        Animator animator = new GameObject("Game Over", typeof(Animator)).GetComponent<Animator>();
        ZoomCamera zoom = new GameObject("Camera", typeof(Camera)).AddComponent<ZoomCamera>();
        zoom.animator = animator;
        zoom.rollingBall = new GameObject("Ball").transform;
        // The ball sits away from the origin, so a camera still at Vector3.zero after five frames
        // shows it does not follow before the ZoomCamera state plays.
        zoom.rollingBall.position = new Vector3(5, 5, 5);
        Frames(5);
        Assert.Equal(Vector3.zero, zoom.transform.position);

        animator.Play("ZoomCamera");
        for (int frame = 0; frame < 300 && SceneManager.GetActiveScene().name == "GameOver"; frame++)
        {
            Host.Frame();
        }
        Assert.Equal("GameTitle", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AvatarIsUnlockedWithBothItemsThenChosen()
    {
        GameObject fireBarrel = Host.Prefab("Fire Barrel");
        // Registers the prefab under the path the avatar code loads, so the clone can be found
        // under the barrel later.
        Host.resources["_Avator/Fire/Fire Barrel"] = fireBarrel;
        Title t = Title.Build();
        Host.Frame();
        Title.Click(t.avatarButton);
        Host.Frame();
        Transform entries = t.Entries();
        Assert.Equal(1f, entries.GetChild(0).GetComponent<AvatarStatus>().previewImage.color.a);

        // Only the first unlock item is owned. Selecting entry 1 dims entry 0 to 0.5, shows item 1
        // at full alpha and item 2 at 0.25, and leaves the unlock button disabled.
        PlayerPrefs.SetInt("Fire_unlock_item_1", 1);
        Title.Click(entries.GetChild(1));
        Assert.Equal("Fire Ball", t.dialog.avatarName.text);
        Assert.Equal(0.5f, entries.GetChild(0).GetComponent<AvatarStatus>().previewImage.color.a);
        Assert.Equal(1f, t.dialog.unlockItem1.color.a);
        Assert.Equal(0.25f, t.dialog.unlockItem2.color.a);
        Assert.False(t.dialog.unlockButton.interactable);

        PlayerPrefs.SetInt("Fire_unlock_item_2", 1);
        Title.Click(entries.GetChild(1));
        // With both items owned, unlocking plays the page's audio, marks the avatar unlocked and
        // saves "Fire" as the choice. The barrel clone only appears after the next frame.
        Title.Click(t.dialog.unlockButton);
        Assert.True(t.content.GetChild(0).GetComponent<AudioSource>().isPlaying);
        Assert.True(entries.GetChild(1).GetComponent<AvatarStatus>().IsUnlock());
        Assert.Equal("Fire", PlayerPrefs.GetString("AvatarChoice"));
        Host.Frame();
        Assert.Equal("Fire Barrel(Clone)", t.level.barrel.transform.GetChild(0).name);
    }

    [Fact]
    public void UiButtonsToggleAPanelReloadAndClear()
    {
        Host.Reset("Level3");
        AudioClip click = new AudioClip();
        ButtonReaction reaction = null;
        // Every scene load removes the UISound and the ButtonReaction, so the sceneLoaded handler
        // rebuilds them and counts the load.
        System.Action build = () =>
        {
            new GameObject("UISound", typeof(AudioSource));
            reaction = new GameObject("Buttons").AddComponent<ButtonReaction>();
            reaction.clickSound = click;
        };
        int loads = 0;
        SceneManager.sceneLoaded += (scene, mode) => { loads++; build(); };
        build();
        Host.Frame();
        GameObject panel = new GameObject("Menu Panel");
        reaction.ControlMenuPanel(panel);
        Assert.False(panel.activeSelf);
        // A second call turns the panel back on, so the method toggles the panel's active state.
        reaction.ControlMenuPanel(panel);
        Assert.True(panel.activeSelf);
        reaction.ClickSound();
        AudioSource uiSound = GameObject.Find("UISound").GetComponent<AudioSource>();
        Assert.True(uiSound.isPlaying && uiSound.clip == click);

        reaction.RestartLevel();
        Host.Frame();
        // The panel belonged to the reloaded Level3 scene, so it is destroyed by the reload.
        Assert.True(panel == null);
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);

        GameObject timer = new GameObject("Timer UI");
        // The timer is marked to survive loads, so its removal after BackToTitle shows that
        // BackToTitle removes it.
        Object.DontDestroyOnLoad(timer);
        reaction.BackToTitle();
        Host.Frame();
        Assert.True(timer == null);
        Assert.Equal("GameTitle", SceneManager.GetActiveScene().name);

        PlayerPrefs.SetInt("OpenedLevel", 3);
        reaction.ClearPlayerPref();
        Host.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("OpenedLevel"));
        // Three loads: RestartLevel, BackToTitle, and the load that ClearPlayerPref starts.
        Assert.Equal(3, loads);
    }

    [Fact]
    public void FirstMusicAndUiSoundSurviveSceneLoadsAndCopiesGo()
    {
        GameObject bgm = new GameObject("BGM", typeof(BGMSingleton));
        GameObject uiSound = new GameObject("UISound", typeof(UISoundSingleton));
        GameObject[] copies = null;
        // The copies are made in the newly loaded scene after the originals already exist. Both
        // copies must be destroyed, while the first BGM and UISound objects survive the load and
        // stay the Instance values.
        SceneManager.sceneLoaded += (scene, mode) => copies = new[] { new GameObject("BGM", typeof(BGMSingleton)), new GameObject("UISound", typeof(UISoundSingleton)) };
        SceneManager.LoadScene("Level1");
        Frames(2);
        Assert.True(bgm != null && uiSound != null);
        Assert.True(copies[0] == null && copies[1] == null);
        Assert.True(BGMSingleton.Instance.gameObject == bgm && UISoundSingleton.Instance.gameObject == uiSound);
    }
}
