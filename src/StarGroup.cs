using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of stars taken from the GamePlayControl pool; RemoveAllStar hands them all back.
/// </summary>
public class StarGroup : MonoBehaviour {
    List<GameObject> listStar = new List<GameObject>();

    /// <summary>
    /// Lays the stars 1 unit apart in one row centred on the group.
    /// </summary>
    public void CreateStars(int length) {
        for(int i = 0; i < length; i++) {
            if(GamePlayControl.instance.listStar.Count == 0) {
                Debug.Log("Het star");
                break;
            }
            GameObject star = GamePlayControl.instance.listStar[0];
            GamePlayControl.instance.listStar.Remove(star);
            GamePlayControl.instance.listStarActived.Add(star);
            listStar.Add(star);
            star.SetActive(true);
            star.transform.position = transform.position + new Vector3(i - (length - 1) / 2f, 0, 0);
            star.transform.SetParent(transform);
        }
    }

    /// <summary>
    /// Every star goes back to the pool inactive, picked up or not.
    /// </summary>
    public void RemoveAllStar() {
        foreach(GameObject star in listStar) {
            GamePlayControl.instance.listStarActived.Remove(star);
            GamePlayControl.instance.listStar.Add(star);
            star.SetActive(false);
        }
        listStar.Clear();
    }
}
