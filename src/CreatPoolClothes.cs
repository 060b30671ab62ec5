using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ListTypeCloth
{
    public string listTypeString;
    public List<GameObject> listCloth;
}

/// <summary>
/// The clothes pool, built from the catalogue of the Load scene and kept across scenes.
/// </summary>
public class CreatPoolClothes : MonoBehaviour
{
    public List<ListTypeCloth> listClothLoad;

    int clothCount;
    int createdCount;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void CallStart()
    {
        foreach (var l in listClothLoad)
        {
            clothCount += l.listCloth.Count;
        }
        StartCoroutine(CreatPool());
    }

    // One cloth a frame: each entry is replaced by an inactive copy under the pool.
    IEnumerator CreatPool()
    {
        foreach (var l in listClothLoad)
        {
            for (int i = 0; i < l.listCloth.Count; i++)
            {
                GameObject obj = Instantiate(l.listCloth[i], transform);
                obj.SetActive(false);
                l.listCloth[i] = obj;
                createdCount++;
                yield return null;
            }
        }
    }

    public float GetPercent()
    {
        return clothCount == 0 ? 1 : (float)createdCount / clothCount;
    }
}
