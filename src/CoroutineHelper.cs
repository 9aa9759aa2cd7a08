using UnityEngine;
using System.Collections;

public class CoroutineHelper : MonoBehaviour
{
    private static GameObject coroutineGo;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /*
     * Open unity api coruntine to start a coruntine
     */
    public static Coroutine Start(IEnumerator routine)
    {
        CoroutineHelper helper = null;
        // The host object is created on first use and survives scene loads, so every routine runs
        // on one shared holder.
        if (null == coroutineGo)
        {
            coroutineGo = new GameObject();
            coroutineGo.name = "CoroutineHelper";
            helper = coroutineGo.AddComponent<CoroutineHelper>();
            DontDestroyOnLoad(coroutineGo);
        }
        else
        {
            helper = coroutineGo.GetComponent<CoroutineHelper>();
        }
        // Destroying the holder stops every routine started through it.
        return helper.StartCoroutine(routine);
    }
}
