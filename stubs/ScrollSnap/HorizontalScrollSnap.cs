// Stand-in for the UI extensions' HorizontalScrollSnap widget (the package can't be had here): keeps the
// items-per-tab split and which item and tab are current.
using UnityEngine;

public class HorizontalScrollSnap : MonoBehaviour
{
    public int[] ItemsPerTab;
    public int CurrentIndex;
    public int CurrentTab;

    public void Init(int[] itemsPerTab)
    {
        ItemsPerTab = itemsPerTab;
    }

    public void JumpToIndex(int index, int tab)
    {
        CurrentIndex = index;
        CurrentTab = tab;
    }
}
