/*
 * Makes a level button hand its scene name to the main camera's ZoomCamera and fire that
 * animator's LevelSelected trigger when clicked. OnDisableClick makes the button non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionEventTrigger : MonoBehaviour {

    public string levelSceneName;

    private void Start ()
    {
        GetComponent<Button>().onClick.AddListener(OnLevelClick);
    }

    public void OnDisableClick ()
    {
        GetComponent<Button>().interactable = false;
    }

    private void OnLevelClick ()
    {
        ZoomCamera zoomCamera = Camera.main.GetComponent<ZoomCamera>();
        zoomCamera.levelSelection = levelSceneName;
        zoomCamera.animator.SetTrigger("LevelSelected");
    }
}
