// Stand-in for the UI transition package's TransitionalObject (the package can't be had here): shows or hides its object at once instead of animating.
using UnityEngine;

public class TransitionalObject : MonoBehaviour
{
    public void TriggerTransition()
    {
        gameObject.SetActive(true);
    }

    public void TriggerFadeOut()
    {
        gameObject.SetActive(false);
    }
}
