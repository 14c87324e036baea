/*
 * Exposes the single menu controller through a static instance set in Awake.
 */
using UnityEngine;

public class NewMenuController : MonoBehaviour
{
    #region Initialize
    public static NewMenuController instance;

    protected void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    protected void Start()
    {

    }
    #endregion

}
