/*
 * Dims an avatar's preview when it is unselected, and reads or sets its unlock flags in
 * PlayerPrefs under keys built from avatarTag.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarStatus : MonoBehaviour {

    public string avatarTag;
    public Image previewImage;

    public void Select ()
    {
        SetPreviewAlpha(1f);
    }

    public void Unselect ()
    {
        SetPreviewAlpha(0.5f);
    }

    private void SetPreviewAlpha (float alpha)
    {
        Color color = previewImage.color;
        color.a = alpha;
        previewImage.color = color;
    }

    public bool IsUnlock ()
    {
        // Default counts as unlocked with no stored key. Other avatars need the key set to 1, and
        // a missing key reads as 0.
        return avatarTag == "Default" || PlayerPrefs.GetInt(avatarTag + "_unlock") == 1;
    }

    public bool IsItem1Unlock ()
    {
        return PlayerPrefs.GetInt(avatarTag + "_unlock_item_1") == 1;
    }

    public bool IsItem2Unlock ()
    {
        return PlayerPrefs.GetInt(avatarTag + "_unlock_item_2") == 1;
    }

    public void Unlock ()
    {
        PlayerPrefs.SetInt(avatarTag + "_unlock", 1);
    }
}
