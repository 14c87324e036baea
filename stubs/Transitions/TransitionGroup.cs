// Stand-in for the UI transition package's TransitionGroup (the package can't be had here): shows or hides its object at once instead of animating its members.
using UnityEngine;

public class TransitionGroup : MonoBehaviour
{
    public void TriggerGroupTransition()
    {
        gameObject.SetActive(true);
    }

    public void TriggerGroupFadeOut()
    {
        gameObject.SetActive(false);
    }
}
