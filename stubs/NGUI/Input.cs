// Stand-in for NGUI's text input: UIInput keeps the text typed into it (cut to characterLimit), shows it on its
// label, runs onChange whenever the text changes and onSubmit when it is submitted. Typing is done by setting `value` (or `text`), and
// Submit() stands for the Enter key. UIInputSaved is the input kind the code names; UIInputValidator and
// UIPopupList are only named by the code.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, Password }

    public InputType inputType = InputType.Standard;
    public int characterLimit;
    public UILabel label;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            if (v == mValue) return;
            mValue = v;
            if (label != null) label.text = v;
            EventDelegate.Execute(onChange);
        }
    }

    // The older name of value.
    public string text
    {
        get { return value; }
        set { this.value = value; }
    }

    // Submits the current text, as the Enter key does.
    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}

public class UIInputSaved : UIInput
{
    /// <summary>Keeps the submitted text in PlayerPrefs under the input's name, as a saved input does.</summary>
    public void SubmitCallBack()
    {
        PlayerPrefs.SetString(name, value);
    }
}

public class UIInputValidator : MonoBehaviour
{
}

public class UIPopupList : MonoBehaviour
{
}
