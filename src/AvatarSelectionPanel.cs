/*
 * Each enable destroys any rows spawned earlier, then spawns one AvatarRowObject per sprite in
 * UIManager's avatar list, so reopening never duplicates rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarSelectionPanel : MonoBehaviour
{
    [Header("Avatar Prefab")]
    public GameObject prefabAvatarPanel;

    [Header("Transform")]
    public Transform transformAvatarContainer;

    List<AvatarRowObject> avatarList = new List<AvatarRowObject>() { };

    private void OnEnable()
    {
        Reset();
        GenerateAvatars();
    }

    public void OnCloseButtonTap()
    {
        this.Close();
    }

    private void GenerateAvatars()
    {
        for (int i = 0; i < UIManager.Instance.spriteAvatarList.Count; i++)
        {
            GameObject go = Instantiate(prefabAvatarPanel, transformAvatarContainer);
            AvatarRowObject avatar = go.GetComponent<AvatarRowObject>();
            // The loop index is the sprite's position in spriteAvatarList; the second argument is
            // always 0 here.
            avatar.SetData(i, 0);
            avatarList.Add(avatar);
        }
    }

    private void Reset()
    {
        foreach (var avatar in avatarList)
        {
            Destroy(avatar.gameObject);
        }
        avatarList.Clear();
    }
}
