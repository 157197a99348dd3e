/*
 * Loads every asset under each listed Resources folder path and returns all of them in one flat
 * list, in path order.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    public bool logLoadActivity = true;

    [HideInInspector] public List<string> resourceFolderPaths = new List<string>();

    void Start()
    {
        LoadResources(resourceFolderPaths);
    }

    public List<Object> LoadResources(List<string> pathList)
    {
        List<Object> resourceList = new List<Object>();   //list for function

        for (int i = 0; i < pathList.Count; i++)
        {
            // A path with no assets gives an empty array and adds nothing. A path listed twice
            // adds its assets twice.
            Object[] allResourcesAtPath = Resources.LoadAll(pathList[i]);

            for (int j = 0; j < allResourcesAtPath.Length; j++) resourceList.Add(allResourcesAtPath[j]);
        }

        return resourceList;
    }
}
