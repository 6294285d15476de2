/*
 * Builds the title scene for the tests out of bare game objects and keeps the pieces they click
 * and inspect. HostTest gives each test class a Host reset to its own scene and a way to run
 * frames. Parallel test runs are turned off for the whole assembly, because Host, GameObject.all
 * and SceneManager keep static state that every test shares.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The title scene as the host builds it: title animator and ball, zoom camera, main menu with its
// Level, Avatar and Setting pages, the avatar unlock dialog, two avatars (Default, Fire) and the Player.
public class Title
{
    public GameObject title;
    public Animator animator;
    public GameTitleController controller;
    public AudioSource bgm, uiSound;
    public Transform ball, content;
    public ZoomCamera zoom;
    public Button levelButton, avatarButton, settingButton;
    public Text menuTitle;
    public AvatarUnlockDialog dialog;
    public Level level;

    /// <summary>
    /// Builds the objects in a fixed order: the sound singletons, the title with its animator and
    /// rolling ball, the MainCamera-tagged zoom camera, the player from Level.BuildPlayer, the
    /// unlock dialog, the two selection pages and the main menu that is handed the pages and
    /// buttons. levelAmount, 3 by default, goes straight to the level adapter.
    /// </summary>
    public static Title Build(int levelAmount = 3)
    {
        Title t = new Title();
        t.bgm = new GameObject("BGM", typeof(AudioSource), typeof(BGMSingleton)).GetComponent<AudioSource>();
        t.uiSound = new GameObject("UISound", typeof(AudioSource), typeof(UISoundSingleton)).GetComponent<AudioSource>();
        t.title = new GameObject("Title", typeof(Animator));
        t.animator = t.title.GetComponent<Animator>();
        t.ball = Level.Child("Title Ball", t.title).transform;
        t.title.AddComponent<RollingBallAutoRolling>().rollingBall = t.ball;
        t.controller = t.title.AddComponent<GameTitleController>();
        t.controller.titleBGM = new AudioClip();
        t.controller.levelBGM = new AudioClip();
        t.controller.selectSound = new AudioClip();
        t.zoom = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.AddComponent<ZoomCamera>();
        t.zoom.rollingBall = t.ball;
        t.zoom.animator = t.animator;
        t.level = Level.BuildPlayer();

        GameObject dialog = new GameObject("Avatar Unlock Dialog", typeof(RectTransform));
        t.dialog = dialog.AddComponent<AvatarUnlockDialog>();
        t.dialog.avatarName = Level.Child("Name", dialog, typeof(Text)).GetComponent<Text>();
        t.dialog.unlockItem1 = Level.Child("Item 1", dialog, typeof(Image)).GetComponent<Image>();
        t.dialog.unlocked1 = Level.Child("Unlocked 1", dialog, typeof(Image)).GetComponent<Image>();
        t.dialog.unlockItem2 = Level.Child("Item 2", dialog, typeof(Image)).GetComponent<Image>();
        t.dialog.unlocked2 = Level.Child("Unlocked 2", dialog, typeof(Image)).GetComponent<Image>();
        t.dialog.unlockButton = Level.Child("Unlock", dialog, typeof(Button)).GetComponent<Button>();
        Level.Child("Text", t.dialog.unlockButton.gameObject, typeof(Text));

        // Pages and list entries are made with Host.Prefab, so their roots are not inScene.
        // GameObject.Find skips them and all their children, because inScene looks at the root.
        GameObject levelPage = Host.Prefab("Level Content", typeof(ScrollRect));
        LevelSelectionAdapter levels = levelPage.AddComponent<LevelSelectionAdapter>();
        levels.levelAmount = levelAmount;
        levels.levelContent = Page(levelPage);
        levels.levelSelection = Entry("Level Selection", typeof(LevelSelectionEventTrigger));
        Level.Child("Level Text", levels.levelSelection.gameObject, typeof(Text));
        Level.Child("Level Image", levels.levelSelection.gameObject, typeof(Image));

        GameObject avatarPage = Host.Prefab("Avatar Content", typeof(ScrollRect), typeof(AudioSource));
        AvatarSelectionAdpater avatars = avatarPage.AddComponent<AvatarSelectionAdpater>();
        avatars.avatarContent = Page(avatarPage);
        avatars.avatarSelection = Entry("Avatar Selection", typeof(AvatarStatus));
        avatars.avatarSelection.GetComponent<AvatarStatus>().previewImage = Level.Child("Preview", avatars.avatarSelection.gameObject, typeof(Image)).GetComponent<Image>();
        // The avatar list holds two data objects, named Default and Fire, matching the avatar
        // resource folders the level tests register.
        avatars.avatarDataList = new[] { new GameObject("Default", typeof(AvatarData)).GetComponent<AvatarData>(), new GameObject("Fire", typeof(AvatarData)).GetComponent<AvatarData>() };

        GameObject subMenu = new GameObject("Sub Menu", typeof(RectTransform));
        t.content = Level.Child("Sub Menu Content", subMenu, typeof(RectTransform)).transform;
        Level.Child("Sub Menu Scrollbar", subMenu, typeof(Scrollbar));
        // The title text sits two levels down, under Sub Menu Title.
        t.menuTitle = Level.Child("Sub Menu Title Text", Level.Child("Sub Menu Title", subMenu), typeof(Text)).GetComponent<Text>();
        MainMenuController menu = new GameObject("Main Menu").AddComponent<MainMenuController>();
        menu.subMenu = (RectTransform)subMenu.transform;
        menu.unlockDialog = (RectTransform)dialog.transform;
        // Chained assignment puts each button both in the menu and in Title, so tests click the
        // same object the menu was given.
        menu.levelSelectButton = t.levelButton = new GameObject("Level Button", typeof(Button)).GetComponent<Button>();
        menu.avatarSelectButton = t.avatarButton = new GameObject("Avatar Button", typeof(Button)).GetComponent<Button>();
        menu.settingButton = t.settingButton = new GameObject("Setting Button", typeof(Button)).GetComponent<Button>();
        menu.levelSelectContent = levelPage;
        menu.avatarSelectContent = avatarPage;
        menu.settingContent = Host.Prefab("Setting Content", typeof(ScrollRect));
        return t;
    }

    /// <summary>
    /// The cast holds because listing RectTransform makes the stub GameObject create a
    /// RectTransform as its transform.
    /// </summary>
    private static RectTransform Page(GameObject page)
    {
        return (RectTransform)Level.Child("Content", page, typeof(RectTransform)).transform;
    }

    /// <summary>
    /// The entry gets a RectTransform, which makes the cast hold, plus a Button and the given
    /// script.
    /// </summary>
    private static RectTransform Entry(string name, System.Type script)
    {
        return (RectTransform)Host.Prefab(name, typeof(RectTransform), typeof(Button), script).transform;
    }

    // The entries of the page now open.
    public Transform Entries()
    {
        return content.GetChild(0).Find("Content");
    }

    /// <summary>
    /// Calls the button's click handler directly with null event data. In the stub only
    /// interactable then decides, so an inactive button still fires.
    /// </summary>
    public static void Click(Component button)
    {
        button.GetComponent<Button>().OnPointerClick(null);
    }
}

/// <summary>
/// Each test class names its starting scene, and the constructor resets the Host to it once per
/// test, since xUnit makes a new instance for each test.
/// </summary>
public abstract class HostTest
{
    protected HostTest(string sceneName)
    {
        Host.Reset(sceneName);
    }

    /// <summary>
    /// Runs count whole frames back to back; a count of zero or less runs none.
    /// </summary>
    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame();
        }
    }
}
