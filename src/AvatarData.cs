/*
 * Holds one avatar's preview sprite and its two unlock-item sprites.
 */
using UnityEngine;

public class AvatarData : MonoBehaviour
{
    public Sprite preview;
    public Sprite unlockItemSprite1;
    public Sprite unlockItemSprite2;
}
