/*
 * Attaches a single public string, contentTag, to a game object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubMenuContentTag : MonoBehaviour
{
    public string contentTag;
}
