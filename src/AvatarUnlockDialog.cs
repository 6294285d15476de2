/*
 * References to the unlock dialog's name text, item images, unlocked marks and unlock button.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarUnlockDialog : MonoBehaviour
{
    public Text avatarName;
    public Image unlockItem1;
    public Image unlocked1;
    public Image unlockItem2;
    public Image unlocked2;
    public Button unlockButton;
}
