/*
 * Searches a GameObject's whole hierarchy, including inactive objects, for the first descendant
 * with a given name.
 */
using UnityEngine;

public class FinderUtil
{

    // Use this for initialization
    public FinderUtil()
    {

    }

    public static GameObject FindChild(GameObject go, string name)
    {
        if (null == go)
        {
            return null;
        }
        Transform[] trans = go.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in trans)
        {
            // The root is skipped even when its own name matches; a null root or no match returns
            // null.
            if (t.gameObject.name == name && go != t.gameObject)
            {
                return t.gameObject;
            }
        }
        return null;
    }


}
