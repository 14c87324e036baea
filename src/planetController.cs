/*
 * Forwards a click on this planet, with its index, to MapSelectController.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class planetController : MonoBehaviour
{

    public int index;
    public void Click()
    {
        MapSelectController.instance.PlanetClickButton(index);
    }
}
