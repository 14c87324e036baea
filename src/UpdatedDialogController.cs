using UnityEngine;

/// <summary>
/// Tells the player what changed in this version; the menu opens it once per run.
/// </summary>
public class UpdatedDialogController : MonoBehaviour
{
    public GameObject Dialog;

    public void Show()
    {
        Dialog.transform.localPosition = Vector3.zero;
        Dialog.SetActive(true);
    }
}
