/*
 * Fills a result popup with a title and one row per decomposed item, and raises onClose when its
 * confirm button is pressed.
 */
using Fenratro.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WgDecomposeResult : WgPropertyTip
    {
        [SerializeField]
        private Text title = null;

        [SerializeField]
        private WgButton btnConfirm = null;

        public Action onClose;

        protected override void Start()
        {
            base.Start();
            btnConfirm.Confrim.DownEvent.AddListener(OnComfirmClick);
        }

        /// <summary>
        /// data[0] is the title and data[1] a dictionary from items to counts, so a count of 5
        /// becomes the text x5. DisableCell runs after all rows are set, also when the dictionary
        /// is empty or missing.
        /// </summary>
        public override void UpdtaeView(params object[] data)
        {
            base.UpdtaeView(data);
            if (title != null)
            {
                switch (data[0])
                {
                    case string titleText:
                        title.text = titleText;
                        break;
                }

            }
            if (data.Length >= 2)
            {
                if (data[1] is Dictionary<InventoryEx, int> dic && dic.Count > 0)
                {
                    foreach (var item in dic)
                    {
                        SetCell(item.Key.Item.Icon, item.Key.Item.Name, "x" + item.Value.ToString());
                    }
                }
            }

            DisableCell();
        }


        /// <summary>
        /// UIDecompose uses onClose to refresh the money display and close the overlay.
        /// </summary>
        private void OnComfirmClick()
        {
            onClose?.Invoke();
        }
    }
}
