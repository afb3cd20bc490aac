/*
 * One tooltip row with an optional icon and two text columns, each setter updating its UI element
 * and showing or hiding it by the value. An empty first text hides the whole row, which is how the
 * inventory tip blanks unused slots.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WgTipCell : UIWidget
    {
        [SerializeField] Image cellImage = null;
        [SerializeField] Text cellText_1 = null;
        [SerializeField] Text cellText_2 = null;

        Sprite image = null;
        string text_1 = null;
        string text_2 = null;

        public Sprite Image
        {
            get => image;
            set
            {
                // With no image element assigned the setter returns early and the stored sprite
                // keeps its old value; the text setters below behave the same way.
                if (cellImage == null) return;
                image = value;
                if (image == null)
                {
                    cellImage.gameObject.SetActive(false);
                    return;
                }

                cellImage.sprite = image;
                cellImage.gameObject.SetActive(true);
            }
        }

        public Color ImageColor
        {
            get => cellImage.color;
            set
            {
                if (cellImage == null) return;
                cellImage.color = value;
            }
        }

        public string Text_1
        {
            get => text_1;
            set
            {
                if (cellText_1 == null) return;
                text_1 = value;
                // An empty or null first text hides the entire cell, so a row meant to show only
                // an icon and second text passes a single space.
                if (string.IsNullOrEmpty(text_1))
                {
                    Hide();
                    return;
                }
                cellText_1.text = text_1;
                Show();
            }
        }

        /// <summary>
        /// Write-only colors applied straight to the text elements, skipped when an element is
        /// unassigned.
        /// </summary>
        public Color Color_1
        {
            set
            {
                if (cellText_1 == null) return;
                cellText_1.color = value;
            }
        }

        public string Text_2
        {
            get => text_2;
            set
            {
                if (cellText_2 == null) return;
                text_2 = value;
                // An empty second text hides only its own element; the row stays visible as long
                // as the first text is set.
                if (string.IsNullOrEmpty(text_2))
                {
                    cellText_2.gameObject.SetActive(false);
                    return;
                }
                cellText_2.text = text_2;
                cellText_2.gameObject.SetActive(true);
            }
        }
        public Color Color_2
        {
            set
            {
                if (cellText_2 == null) return;
                cellText_2.color = value;
            }
        }
    }
}
