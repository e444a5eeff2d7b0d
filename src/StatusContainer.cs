using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The input prompts along the bottom of a canvas; a null prompt shows nothing.
/// </summary>
public class StatusContainer : MonoBehaviour
{
    public Text selectLabel;
    public Text altLabel;
    public Text cancelLabel;
    public Text startLabel;

    public void ShowInputPrompts(string select, string alt, string cancel, string start)
    {
        selectLabel.text = select;
        altLabel.text = alt;
        cancelLabel.text = cancel;
        startLabel.text = start;
    }
}
