/*
 * Tabs whose buttons each carry a hint image and text; SetNewHint looks up the button by tab index
 * and shows or hides the image while always updating the text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Fenratro.UI
{
    public class WgMainTabs : UITabs
    {
        protected override void Tabini()
        {
            _Tabini<WgMainTabButtons>();
        }

        public void SetNewHint(int tabIndex, bool isShow, string hintText)
        {
            (Tabs[tabIndex] as WgMainTabButtons).SetHint(hintText, isShow);
        }
    }

    public class WgMainTabButtons : WgButton
    {
        [SerializeField] Text hintText = null;
        [SerializeField] Image hintImage = null;

        public void SetHint(string text, bool enabled)
        {
            hintImage.gameObject.SetActive(enabled);
            hintText.text = text;
        }
    }

}
