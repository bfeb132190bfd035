using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuSequenceDisplayer : MonoBehaviour
{
    public List<GameObject> items;
    public float interval;

    public void Open()
    {
        StartCoroutine(ShowItems());
    }

    //Real time, as the game stands still behind the menu
    IEnumerator ShowItems()
    {
        foreach (GameObject item in items)
        {
            item.SetActive(true);
            yield return new WaitForSecondsRealtime(interval);
        }
    }
}
