/*
 * Dresses a pooled island each time it spawns. Init scatters a random number of decorations from
 * GamePlayControl's pool across the island and, about half the time, asks for a star group.
 * RemoveAllComponent hands all of them back. The collider's size, read once in Awake, drives every
 * placement.
 */
using UnityEngine;
using System.Collections.Generic;

public class Island : MonoBehaviour {
    public Collider2D col;
    float width;
    float height;

    Quaternion zeroQuat = Quaternion.Euler(0, 0, 0);
    List<GameObject> listAllFloorComponent;
    StarGroup starGroup;

    void Awake() {
        col = GetComponent<Collider2D>();
        listAllFloorComponent = new List<GameObject>();
        // Bounds are read once here; later changes of scale are not picked up.
        width = col.bounds.size.x;
        height = col.bounds.size.y;
    }

    void ClearComponent(GameObject obj) {
        // Only objects still in the active list are returned, so releasing the same object twice
        // does not add it to the pool twice.
        if(GamePlayControl.instance.listIslandComponentActived.Contains(obj)) {
            GamePlayControl.instance.listIslandComponentActived.Remove(obj);
            GamePlayControl.instance.listIslandComponent.Add(obj);
            // Reparented to the room so it no longer moves or deactivates with the island.
            obj.transform.SetParent(GameControler.currentRoom.transform);
            obj.transform.position = GamePlayControl.instance.componentPos;
            obj.SetActive(false);
        }
    }
    public void RemoveAllComponent() {
        foreach(GameObject obj in listAllFloorComponent) {
            ClearComponent(obj);
        }
        if(starGroup != null) {
            GamePlayControl.instance.RemoveStarGroup(starGroup);
            starGroup = null;
        }
        listAllFloorComponent.Clear();
    }

    GameObject startPrefap;
    GameObject obj;
    GameObject objFg;
    GameObject endPrefap;
    GameObject topPrefap;

    int numTrees, numGrass;
    float houseX;
    int houseId;
    GameObject house;
    GameObject grass;
    float grassX;
    int grassId;
    float treeX;
    int treeId;
    GameObject tree;

    public void Init() {

        foreach(GameObject obj in listAllFloorComponent) {
            ClearComponent(obj);
        }
        listAllFloorComponent.Clear();


        // The int form of Random.Range excludes its upper bound: a width of 3.2 gives 3.2 / 0.64 +
        // 1 = 6, so 2 to 5 decorations.
        int randomNumberFloor = Random.Range(2, Mathf.RoundToInt(width / 0.64f + 1));
        for(int i = 0; i < randomNumberFloor; i++) {
            if(GamePlayControl.instance.listIslandComponent.Count > 0) {
                // Keeps a 0.64 margin from each side; the decoration is set at the island's y plus
                // its height and parented to the island so it moves with it.
                float _newX = Random.Range(transform.position.x - width / 2 + 0.64f, transform.position.x + width / 2 - 0.64f);

                GameObject _obj = GamePlayControl.instance.listIslandComponent[0];
                GamePlayControl.instance.listIslandComponentActived.Add(_obj);
                GamePlayControl.instance.listIslandComponent.Remove(_obj);
                _obj.SetActive(true);
                _obj.transform.position = new Vector3(_newX, transform.position.y + height, 0);
                _obj.transform.SetParent(transform);

                listAllFloorComponent.Add(_obj);
            }
            else {
                Debug.Log("Het component");
            }
        }

        // Only values 51 to 99 out of 0 to 99 pass, a 49 percent chance.
        bool createStar = Random.Range(0, 100) > 50 ? true : false;
        if(createStar) {
            // The star row goes 0.5 below the island or 0.5 above its height; its length is the
            // rounded width, so 3.2 gives 3.
            float _offsetY = Random.Range(1, 100) > 50 ? -0.5f : height + 0.5f;
            int _length = Mathf.RoundToInt(width);
            starGroup = GamePlayControl.instance.CreateStarGroup(new Vector3(transform.position.x, transform.position.y + _offsetY, 0), _length);
        }
    }


}
