/*
 * Sets a GameObject's localPosition after a number of its own Update calls. SetValue adds the
 * component and stores the target and the delay. Update applies the position once, then removes
 * only this component on the following Update.
 */
using UnityEngine;
using UnityEngine;

public class DelaySettingLocalPosition : MonoBehaviour
{

    private int delayframe = 0;
    private int frame = 0;
    private Vector3 localPosition;

    private bool isDone = false;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isDone)
        {
            Destroy(this);
            return;
        }
        if (frame >= delayframe)
        {
            this.transform.localPosition=localPosition;
            isDone = true;
        }
        // With delayframe 2, frame is 0, 1 and then 2, so the position is applied on the third
        // Update; with 0 it is applied on the first.
        frame++;
    }

    public static void SetValue(GameObject go, Vector3 localPosition, int delayframe)
    {
        DelaySettingLocalPosition dslp = go.AddComponent<DelaySettingLocalPosition>();
        dslp.delayframe = delayframe;
        dslp.localPosition = localPosition;
    }
    
}
