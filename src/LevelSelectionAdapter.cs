/*
 * Fills the level list with levelAmount entries named Level0 upward. Each entry gets its scene
 * name and a preview sprite loaded from Resources. Entries above the OpenedLevel preference are
 * disabled and dimmed to half opacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionAdapter : MonoBehaviour {

    public int levelAmount;
    public RectTransform levelSelection;
    public RectTransform levelContent;
    private int openedLevel;
    
    private void Start ()
    {
        // A missing preference reads as 0, so on a fresh save only Level0 stays playable.
        openedLevel = PlayerPrefs.GetInt("OpenedLevel");
        for (int i=0; i<levelAmount; i++)
        {
            InstantiateLevel(i);
        }
    }

    private void InstantiateLevel (int i)
    {
        RectTransform createObj = Instantiate(levelSelection);
        LevelSelectionEventTrigger selectBtnEvents = createObj.GetComponent<LevelSelectionEventTrigger>();
        selectBtnEvents.levelSceneName = "Level" + i;
        Text createLevelText = createObj.Find("Level Text").GetComponent<Text>();
        createLevelText.text = "Level" + i;
        Image createLevelImage = createObj.Find("Level Image").GetComponent<Image>();
        createLevelImage.sprite = Resources.Load<Sprite>("_LevelPreview/Level" + i + "_preview");
        createObj.SetParent(levelContent, false);
        // For example, with OpenedLevel 2 and levelAmount 5, Level3 and Level4 are locked.
        if (i > openedLevel)
        {
            selectBtnEvents.OnDisableClick();
            createLevelImage.color = new Color(createLevelImage.color.r, createLevelImage.color.g, createLevelImage.color.b, 0.5f);
            createLevelText.color = new Color(createLevelText.color.r, createLevelText.color.g, createLevelText.color.b, 0.5f);
        }
    }
}
