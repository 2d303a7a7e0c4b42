using UnityEngine;

using TelteLor.UI;

namespace GarriNex.MainUI
{
    /// <summary>
    /// The bag the rewards fly into (target): it shows while items fly to it and goes when they
    /// have landed (the fly-in's Unlock).
    /// </summary>
    public class UI_Inven_Image : MonoBehaviour
    {
        public MeshSprite board;
        public Transform target;

        static UI_Inven_Image _instance = null;

        public static UI_Inven_Image instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("ui/UI_Inven_Image", typeof(GameObject)));
                    _instance = obj.GetComponent<UI_Inven_Image>();
                    if (_instance != null)
                    {
                        MainUI_AttachData.AttachToCamera(_instance);
                        _instance.gameObject.name = "UI_Inven_Image";
                        obj.SetActive(false);
                    }
                }
                return _instance;
            }
        }

        int flying = 0;

        public void Show()
        {
            ++flying;
            gameObject.SetActive(true);
        }

        void Unlock()
        {
            if (flying > 0)
                --flying;
            if (flying == 0)
                gameObject.SetActive(false);
        }
    }
}
