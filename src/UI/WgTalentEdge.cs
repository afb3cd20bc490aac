/*
 * A skill tree edge that changes both its line image and its arrow: open uses openImage and
 * OpenedArrow, closed uses image and NormalArrow.
 */
using DG.Tweening;
using Fenratro.Data.Graph;
using UnityEngine;
namespace Fenratro.UI
{
    /// <summary>
    /// 武功樹的邊
    /// </summary>
    public class WgTalentEdge : WgTreeEdge
    {
        [SerializeField]
        private Sprite NormalArrow = null;
        [SerializeField]
        private Sprite OpenedArrow = null;

        public override void ChangeOpen(bool isOpen)
        {
            if (isOpen)
            {
                SetImage(openImage);
                arrow.sprite = OpenedArrow;
            }
            else
            {
                SetImage(image);
                arrow.sprite = NormalArrow;
            }
        }
    }
}
