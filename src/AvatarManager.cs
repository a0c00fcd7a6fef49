/*
 * Exposes an Inspector-filled list of avatar sprites through the static Instance assigned in
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarManager : MonoBehaviour
{
    public static AvatarManager Instance;

    public List<Sprite> avatarList = new List<Sprite>();

    void Awake()
    {
        Instance = this;
    }
}
