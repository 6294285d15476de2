/*
 * Shows one sub menu at a time. Each of the three main buttons is wired to MainMenuButtonOnClick
 * with its own GameObject name, and Start opens the level list by default. A click destroys the
 * current sub menu, clones the matching prefab into the content rect, links it to the shared
 * horizontal scrollbar and sets the title. The unlock dialog is shown only for the avatar list.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour {

    public RectTransform subMenu;
    public RectTransform unlockDialog;
    public Button levelSelectButton;
    public GameObject levelSelectContent;
    public Button avatarSelectButton;
    public GameObject avatarSelectContent;
    public Button settingButton;
    public GameObject settingContent;
    private RectTransform subMenuContent;
    private Scrollbar subMenuScrollbar;
    private Text subMenuTitle;
    /// <summary>
    /// Used only as the default choice in Start; the click handler takes its own parameter with the
    /// same name.
    /// </summary>
    private string subMenuContentTag;

    private void Start ()
    {
        subMenuContent = subMenu.Find("Sub Menu Content").GetComponent<RectTransform>();
        subMenuScrollbar = subMenu.Find("Sub Menu Scrollbar").GetComponent<Scrollbar>();
        subMenuTitle = subMenu.Find("Sub Menu Title").Find("Sub Menu Title Text").GetComponent<Text>();
        subMenuContentTag = levelSelectButton.name;
        AddOnMainMenuButtonClick(levelSelectButton);
        AddOnMainMenuButtonClick(avatarSelectButton);
        AddOnMainMenuButtonClick(settingButton);
        MainMenuButtonOnClick(subMenuContentTag);
    }

    private void AddOnMainMenuButtonClick (Button mainMenuButton)
    {
        mainMenuButton.onClick.AddListener(() => {
            // Buttons are told apart by name, so they need distinct names, or the first matching
            // branch in MainMenuButtonOnClick always wins.
            MainMenuButtonOnClick(mainMenuButton.name);
        });
    }

    private void MainMenuButtonOnClick (string subMenuContentTag)
    {
        GameObject subMenuPrefab = null;
        if (subMenuContent.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so the old sub menu sits beside the
            // new clone until then. Removing child 0 on each click keeps a single sub menu.
            Destroy(subMenuContent.GetChild(0).gameObject);
        }
        if (subMenuContentTag == levelSelectButton.name)
        {
            subMenuPrefab = Instantiate(levelSelectContent, subMenuContent, false);
            subMenuPrefab.GetComponent<ScrollRect>().horizontalScrollbar = subMenuScrollbar;
            subMenuTitle.text = "Level";
            unlockDialog.gameObject.SetActive(false);
        }
        else if (subMenuContentTag == avatarSelectButton.name)
        {
            subMenuPrefab = Instantiate(avatarSelectContent, subMenuContent);
            subMenuPrefab.GetComponent<ScrollRect>().horizontalScrollbar = subMenuScrollbar;
            subMenuTitle.text = "Avatar";
            unlockDialog.gameObject.SetActive(true);
        }
        else if (subMenuContentTag == settingButton.name)
        {
            subMenuPrefab = Instantiate(settingContent, subMenuContent);
            subMenuPrefab.GetComponent<ScrollRect>().horizontalScrollbar = subMenuScrollbar;
            subMenuTitle.text = "Setting";
            unlockDialog.gameObject.SetActive(false);
        }
    }
}
