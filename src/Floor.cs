/*
 * Builds a random strip of ground tiles centred on this object's transform. RandomFloor first
 * destroys everything it built on the previous call, then picks a width of 7 to 13 tiles and a
 * height of 1 or 2. It lays out left edge, middle and right edge top tiles with matching
 * foreground pieces, adds a lower row when the height is 2, and then scatters an optional house
 * plus grass and trees on top. Prefabs come from PrefapDefine.instance, and each spawned object is
 * parented here and recorded in listAllFloorComponent so the next call can clear it. Awake must
 * run before RandomFloor because it creates that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Floor : MonoBehaviour
{
    /// <summary>
    /// Tile width in world units; tile offsets, floorWidth and the scatter inset are all multiples
    /// of it.
    /// </summary>
    float w = 0.64f;
    public Vector3 startPos;
    List<GameObject> listAllFloorComponent;  
    Quaternion zeroQuat = Quaternion.Euler(0, 0, 0);

    public float floorWidth;
    public bool isEndLand;

    private void Awake()
    {
        listAllFloorComponent = new List<GameObject>();
    }
    // Use this for initialization
    void Start()
    {
        isEndLand = false;
        startPos = transform.position;
    }

    int width;
    int height;
    bool isSea;
    GameObject startPrefap;
    GameObject obj;

    GameObject objFg;
    GameObject endPrefap;

    GameObject topPrefap;

    int numTrees;
    int numGrass;
    public void RandomFloor(bool isStartLand)
    {
        foreach(GameObject go in listAllFloorComponent)
        {
            Destroy(go);
        }
        listAllFloorComponent.Clear();
        // Integer Random.Range excludes its maximum, so width is 7..13 and height is 1 or 2.
        width = Random.Range(7, 14);
        height = Random.Range(1, 3);
        isSea = width > 3 ? false : true;
        // For example, a width of 10 gives floorWidth 6.4.
        floorWidth = width * w;
        for (int i = 0; i < width; i++)
        {
            // Centre of tile i, keeping the strip symmetric about the transform: with width 10 and
            // x 0, tile 0 sits at -3.2 + 0.32 = -2.88 and tile 9 at 2.88.
            float x = transform.position.x - w * width / 2 + i * w + w / 2;
            //start
            if (i == 0)
            { 
                // The left edge gets a random sloped hill (0 or 1) on a start strip or a tall
                // strip, otherwise the flat piece 4.
                if(isStartLand)
                {
                    startPrefap = PrefapDefine.instance.hills[Random.Range(0,100) < 50 ? 0 : 1];
                }
                else if(height == 2)
                {
                    startPrefap = PrefapDefine.instance.hills[Random.Range(0, 100) < 50 ? 0 : 1];
                }
                else
                {
                    startPrefap = PrefapDefine.instance.hills[4];
                }
                //start
                obj = Instantiate(startPrefap, new Vector3(x, transform.position.y + w * (height - 1), 0), zeroQuat);
                // The top row sits at y + w*(height-1), so a height-2 strip is one tile higher;
                // parenting makes pieces move with the floor.
                obj.transform.parent = transform;
                listAllFloorComponent.Add(obj);    
                //fg
                objFg = Instantiate(PrefapDefine.instance.fgLands[0], new Vector3(x, transform.position.y - 0.19f + 0.08f * (height - 1), 0), zeroQuat);
                // Foreground pieces drop 0.19 below the transform and rise 0.08 per extra row;
                // fgLands 0, 1 and 2 match left, middle and right.
                objFg.transform.parent = transform;
                listAllFloorComponent.Add(objFg);
            }
            //end
            else if (i == width - 1)
            {
                // The right edge gets hill 2 or 3 when isEndLand is set or the strip is tall, else
                // the flat piece 4.
                int id = 0;
                if(isEndLand || height == 2)
                {
                    id = Random.Range(0, 100) < 50 ? 2 : 3;
                }
                else
                {
                    id = 4;
                }
                endPrefap = PrefapDefine.instance.hills[id];
                //end
                obj = Instantiate(endPrefap, new Vector3(x, transform.position.y + w * (height - 1), 0), zeroQuat);
                obj.transform.parent = transform;
                listAllFloorComponent.Add(obj);  
                //fg
                objFg = Instantiate(PrefapDefine.instance.fgLands[2], new Vector3(x, transform.position.y - 0.19f + 0.08f * (height - 1), 0), zeroQuat);
                objFg.transform.parent = transform;
                listAllFloorComponent.Add(objFg);
            }
            //mid
            else
            {
                topPrefap = PrefapDefine.instance.hills[4];
                //mid
                obj = Instantiate(topPrefap, new Vector3(x, transform.position.y + w * (height - 1), 0), zeroQuat);
                obj.transform.parent = transform;
                listAllFloorComponent.Add(obj);  
                //fg
                objFg = Instantiate(PrefapDefine.instance.fgLands[1], new Vector3(x, transform.position.y - 0.19f + 0.08f * (height - 1), 0), zeroQuat);
                objFg.transform.parent = transform;
                listAllFloorComponent.Add(objFg);
            }
            //bot 
            if(height == 2)
            {
                // Only height-2 strips get this filler tile at the transform's own y, under the
                // raised top tile.
                GameObject botObj = Instantiate(PrefapDefine.instance.hills[5], new Vector3(x, transform.position.y, 0), zeroQuat);
                botObj.transform.parent = transform;
                listAllFloorComponent.Add(botObj);  
            }
        }

        //house
        if(Random.Range(0,100) > 50)
        {
            // About 49% of calls add a house, since only 51..99 pass; x stays one tile inside each
            // edge, e.g. -2.56..2.56 for floorWidth 6.4.
            float houseX = Random.Range(transform.position.x - floorWidth / 2 + w, transform.position.x + floorWidth / 2 - w);
            int houseId = Random.Range(0, 100) > 50 ? 0 : 1;
            // Decorations rest half a tile above the top row's centre, on its surface.
            GameObject house = Instantiate(PrefapDefine.instance.houses[houseId], new Vector3(houseX, transform.position.y + w * (height - 1) + w / 2, 0), zeroQuat);
            house.transform.parent = transform;
            listAllFloorComponent.Add(house);
        }

        // Integer Random.Range(3, 4) excludes 4, so this always yields 3; the tree count below
        // works the same way.
        numGrass = Random.Range(3, 4);
        for (int i = 0; i < numGrass; i++)
        {
            float grassX = Random.Range(transform.position.x - floorWidth / 2 + w, transform.position.x + floorWidth / 2 - w);
            int grassId = Random.Range(0, 100) > 50 ? 0 : 1;
            GameObject grass = Instantiate(PrefapDefine.instance.grasses[grassId], new Vector3(grassX, transform.position.y + w * (height - 1) + w / 2, 0), zeroQuat);
            grass.transform.parent = transform;
            listAllFloorComponent.Add(grass);
        }
        numTrees = Random.Range(3, 4);
        for (int i = 0; i < numTrees; i++)
        {
            float treeX = Random.Range(transform.position.x - floorWidth / 2 + w, transform.position.x + floorWidth / 2 - w);
            int treeId = Random.Range(0, 100) > 50 ? 0 : 1;
            GameObject tree = Instantiate(PrefapDefine.instance.trees[treeId], new Vector3(treeX, transform.position.y + w * (height - 1) + w / 2, 0), zeroQuat);
            tree.transform.parent = transform;
            listAllFloorComponent.Add(tree);
        }
    }

}
