/*
 * Shows the decompose cost panel: the total cost and the player's money, each with a title and a
 * unit, plus the decompose button. It raises OnDecomposeClick when the button's confirm fires. Its
 * plain setters are called through UIDecompose from the controller's events.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WgDecompose : UIBlock
    {
        [SerializeField]
        private WgButton btnDecompose = null;

        [SerializeField]
        private Text totalMoneyTitle = null;

        [SerializeField]
        private Text totalMoneyText = null;

        [SerializeField]
        private Text totalMoneyUnit = null;

        [SerializeField]
        private Text haveMoneyTitle = null;

        [SerializeField]
        private Text haveMoneyText = null;

        [SerializeField]
        private Text haveMoneyUnit = null;

        /// <summary>
        /// Raised with no arguments. UIDecompose points it at the controller's decompose method.
        /// </summary>
        public Action OnDecomposeClick;

        protected override void Start()
        {
            base.Start();
            // Selection is shown by recolouring the button's first child Text, red while selected
            // and white otherwise.
            btnDecompose.Confrim.DownEvent.AddListener(DecomposeClick);
            btnDecompose.SelectEvent.AddListener(() =>
            {
                btnDecompose.GetComponentInChildren<Text>().color = Color.red;
            });
            btnDecompose.DeselectEvent.AddListener(() =>
            {
                btnDecompose.GetComponentInChildren<Text>().color = Color.white;
            });

        }

        /// <summary>
        /// moneyUnit is used for both the total line and the owned money line.
        /// </summary>
        public void SetUITText(string totalTitle, string haveTitle, string moneyUnit, string decomposeButtonText)
        {
            btnDecompose.GetComponentInChildren<Text>().text = decomposeButtonText;
            totalMoneyTitle.text = totalTitle;
            haveMoneyTitle.text = haveTitle;
            totalMoneyUnit.text = moneyUnit;
            haveMoneyUnit.text = moneyUnit;
        }

        public void UpdateTotalCost(int cost)
        {
            totalMoneyText.text = cost.ToString();
        }

        public void SetTotalCostTextColor(Color color)
        {
            totalMoneyText.color = color;
        }

        public void UpdateHaveMoney(int money)
        {
            haveMoneyText.text = money.ToString();
        }

        /// <summary>
        /// Hides or shows the whole button object, not only its label.
        /// </summary>
        public void ShowDecomposeSelectedButton(bool active)
        {
            btnDecompose.gameObject.SetActive(active);
        }


        private void DecomposeClick()
        {
            // Does nothing when there are no subscribers.
            OnDecomposeClick?.Invoke();
        }
    }
}
