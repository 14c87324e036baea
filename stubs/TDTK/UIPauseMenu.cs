// Stand-in for the TDTK tower-defence toolkit's UIPauseMenu (the toolkit can't be had here): the in-game pause menu; Show activates its object.
using UnityEngine;

namespace TDTK
{
    public class UIPauseMenu : MonoBehaviour
    {
        public static UIPauseMenu instance;

        protected void Awake()
        {
            instance = this;
        }

        public static void Show()
        {
            instance.gameObject.SetActive(true);
        }
    }
}
