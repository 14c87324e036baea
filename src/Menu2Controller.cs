using DG.Tweening;
using SytaDex;
using UnityEngine;
using UnityEngine.UI;

public class Menu2Controller : MonoBehaviour
{
    public ScrollSnap ScrollSnapControl;
    public GameObject PanelMenu1;

    public GameObject PanelMenu2;

    void Start()
    {
    }

    /// <summary>
    /// Zooms PanelMenu2 in from zero scale while PanelMenu1 doubles in size and fades out, both
    /// over half a second.
    /// Tweens still running from an earlier click are killed first, here and in BackButton.
    /// </summary>
    public void MapButtonClick()
    {
        Debug.Log("Map Button Click");
        PanelMenu1.transform.DOKill();
        PanelMenu1.GetComponent<CanvasGroup>().DOKill();
        PanelMenu2.transform.DOKill();
        PanelMenu2.SetActive(true);
        PanelMenu2.transform.localScale = Vector3.zero;
        PanelMenu2.transform.DOScale(Vector3.one, 0.5f);

        PanelMenu1.SetActive(true);
        PanelMenu1.transform.localScale = Vector3.one;
        PanelMenu1.transform.DOScale(2f * Vector3.one, 0.5f);
        // PanelMenu1 needs a CanvasGroup. It is deactivated only after its fade completes.
        PanelMenu1.GetComponent<CanvasGroup>().DOFade(0f, 0.5f).OnComplete(delegate { PanelMenu1.SetActive(false); });
    }

    /// <summary>
    /// Reverses MapButtonClick. PanelMenu1 shrinks from double size and fades in, and PanelMenu2
    /// shrinks to zero and then deactivates.
    /// </summary>
    public void BackButton()
    {
        PanelMenu1.transform.DOKill();
        PanelMenu1.GetComponent<CanvasGroup>().DOKill();
        PanelMenu2.transform.DOKill();
        PanelMenu1.SetActive(true);
        PanelMenu1.transform.localScale = 2f * Vector3.one;
        PanelMenu1.transform.DOScale(Vector3.one, 0.5f);
        PanelMenu1.GetComponent<CanvasGroup>().DOFade(1f, 0.5f).OnComplete(delegate { return; });

        PanelMenu2.SetActive(true);
        PanelMenu2.transform.localScale = Vector3.one;
        PanelMenu2.transform.DOScale(Vector3.zero, 0.5f).OnComplete(
            delegate { PanelMenu2.SetActive(false); }
        );
    }
}
