/*
 * Builds the avatar picker. On Start it clones one selection entry for each AvatarData under the
 * content rect, wires each entry's button to CheckAvatarStatus with that entry's index, and keeps
 * the entries' AvatarStatus components in a parallel array. CheckAvatarStatus marks the chosen
 * entry selected and the built others unselected, then fills the shared unlock dialog with the
 * name, the item sprites and the unlock button state. A chosen avatar that is unlocked is saved
 * under the AvatarChoice preference and handed to the player's ball. The unlock button runs
 * OnUnlockButtonClick, which plays a sound, unlocks the entry and refreshes the dialog.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AvatarSelectionAdpater : MonoBehaviour {

    public RectTransform avatarSelection;
    public RectTransform avatarContent;
    public AvatarData [] avatarDataList;
    private AudioSource audioSource;
    private AvatarUnlockDialog avatarUnlockDialog;
    private RollingBallMovement rollingBallMovement;
    private int avatarCount;
    /// <summary>
    /// Parallel to avatarDataList: index i in both arrays is the same avatar. It is filled one
    /// entry at a time during Start.
    /// </summary>
    private AvatarStatus [] avatarStatusList;

    private void Start ()
    {
        audioSource = GetComponent<AudioSource>();
        avatarCount = avatarDataList.Length;
        avatarStatusList = new AvatarStatus [avatarCount];
        // Both lookups go by GameObject name, so the scene needs objects named exactly Avatar
        // Unlock Dialog and Player, or GetComponent is called on null and throws.
        avatarUnlockDialog = GameObject.Find("Avatar Unlock Dialog").GetComponent<AvatarUnlockDialog>();
        rollingBallMovement = GameObject.Find("Player").GetComponent<RollingBallMovement>();

        for (int i=0; i<avatarCount; i++)
        {
            InstantiateAvatarPreview(i);
        }
    }

    private void InstantiateAvatarPreview (int i)
    {
        RectTransform initAvatar = Instantiate(avatarSelection);
        initAvatar.SetParent(avatarContent, false);
        // The lambda captures the parameter i, which is a separate variable on each call, so each
        // button reports its own index.
        initAvatar.GetComponent<Button>().onClick.AddListener(() => {CheckAvatarStatus(i);});
        AvatarStatus avatarStatus = initAvatar.GetComponent<AvatarStatus>();
        AvatarData avatarData = avatarDataList[i];
        // The tag is the GameObject name of the AvatarData, and the same string is what gets saved
        // as AvatarChoice.
        avatarStatus.avatarTag = avatarData.name;
        avatarStatus.previewImage.sprite = avatarData.preview;
        avatarStatusList [i] = avatarStatus;
        // This runs while later entries are not built yet, so CheckAvatarStatus can meet null
        // slots in avatarStatusList; its else-if null check skips them.
        if (avatarStatusList[i].avatarTag == PlayerPrefs.GetString("AvatarChoice"))
        {
            CheckAvatarStatus(i);
        }
    }

    private void CheckAvatarStatus (int i)
    {
        for (int j=0; j<avatarCount; j++)
        {
            AvatarStatus avatarStatus = avatarStatusList [j];
            AvatarData avatarData = avatarDataList [j];
            if (j == i)
            {
                avatarUnlockDialog.avatarName.text = avatarStatus.avatarTag + " Ball";
                avatarStatus.Select();
                // Unlock is offered only while the avatar is still locked and both of its items
                // have been collected.
                avatarUnlockDialog.unlockButton.interactable = !avatarStatus.IsUnlock() && avatarStatus.IsItem1Unlock() && avatarStatus.IsItem2Unlock();
                // The dialog has one button shared by all avatars, so its listeners are cleared on
                // every selection. Otherwise, one click would unlock every avatar viewed earlier.
                avatarUnlockDialog.unlockButton.onClick.RemoveAllListeners();
                if (avatarUnlockDialog.unlockButton.interactable)
                {
                    avatarUnlockDialog.unlockButton.onClick.AddListener(() => {OnUnlockButtonClick(i);});
                }
                if (avatarStatus.IsUnlock())
                {
                    PlayerPrefs.SetString("AvatarChoice", avatarStatus.avatarTag);
                    // Passes the value just stored, so the ball shows the newly chosen avatar.
                    rollingBallMovement.ChangeAvator(PlayerPrefs.GetString("AvatarChoice"));
                    avatarUnlockDialog.unlockButton.transform.Find("Text").GetComponent<Text>().text = "Unlocked";
                }
                else
                {
                    avatarUnlockDialog.unlockButton.transform.Find("Text").GetComponent<Text>().text = "Unlock";
                }
                // The avatar named Default has no unlock items, so both item images and both
                // unlocked marks are hidden.
                if (avatarStatus.avatarTag == "Default") // Default
                {
                    avatarUnlockDialog.unlockItem1.enabled = false;
                    avatarUnlockDialog.unlockItem2.enabled = false;
                    avatarUnlockDialog.unlocked1.enabled = false;
                    avatarUnlockDialog.unlocked2.enabled = false;
                }
                else
                {
                    avatarUnlockDialog.unlockItem1.enabled = true;
                    avatarUnlockDialog.unlockItem2.enabled = true;
                    avatarUnlockDialog.unlockItem1.sprite = avatarData.unlockItemSprite1;
                    Color color1 = avatarUnlockDialog.unlockItem1.color;
                    if (!avatarStatus.IsItem1Unlock())
                    {
                        // An uncollected item is drawn at quarter opacity with its unlocked mark
                        // hidden. A collected item is drawn at full opacity with the mark shown.
                        color1.a = 0.25f;
                        avatarUnlockDialog.unlockItem1.color = color1;
                        avatarUnlockDialog.unlocked1.enabled = false;
                    }
                    else
                    {
                        color1.a = 1f;
                        avatarUnlockDialog.unlockItem1.color = color1;
                        avatarUnlockDialog.unlocked1.enabled = true;
                    }
                    avatarUnlockDialog.unlockItem2.sprite = avatarData.unlockItemSprite2;
                    Color color2 = avatarUnlockDialog.unlockItem2.color;
                    if (!avatarStatus.IsItem2Unlock())
                    {
                        color2.a = 0.25f;
                        avatarUnlockDialog.unlockItem2.color = color2;
                        avatarUnlockDialog.unlocked2.enabled = false;
                    }
                    else
                    {
                        color2.a = 1f;
                        avatarUnlockDialog.unlockItem2.color = color2;
                        avatarUnlockDialog.unlocked2.enabled = true;
                    }
                }
            }
            else if (avatarStatus != null)
            {
                avatarStatus.Unselect();
            }
        }
    }

    private void OnUnlockButtonClick (int i)
    {
        audioSource.Play();
        // Re-running CheckAvatarStatus refreshes the dialog from the new status. Once IsUnlock
        // reports true, the avatar is saved as the choice, the button reads Unlocked and it is no
        // longer interactable.
        avatarStatusList[i].Unlock();
        CheckAvatarStatus(i);
    }
}
