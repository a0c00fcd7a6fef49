/*
 * Button handlers that decide which of three GameObjects is visible: the current one is always
 * hidden, and only the previous or the next one stays active.
 */
using UnityEngine;

public class DemoNavigationScript : MonoBehaviour
{
    public GameObject prevObject, currentObject, nextObject;

    public void OnPrevButtonTap()
    {
        prevObject.SetActive(true);
        currentObject.SetActive(false);
        nextObject.SetActive(false);
    }

    public void OnNextButtonTap()
    {
        prevObject.SetActive(false);
        currentObject.SetActive(false);
        nextObject.SetActive(true);
    }
}
