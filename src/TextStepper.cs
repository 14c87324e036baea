using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Counts the whole number shown on this object's text from one value to another.
/// </summary>
public class TextStepper : MonoBehaviour
{
    Tweener tween;

    public Tweener PlayStepper(int from, int to, float seconds)
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        int value = from;
        text.text = from.ToString();
        // A new count replaces the running one, so two never write the text at once.
        if (tween != null)
        {
            tween.Kill();
        }
        tween = DOTween.To(() => value, x => { value = x; text.text = x.ToString(); }, to, seconds);
        return tween;
    }
}
