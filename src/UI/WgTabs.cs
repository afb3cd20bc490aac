/*
 * Keeps one of its child UIButtons selected, moving a selection sprite and a hover highlight
 * between them with short DOTween animations. Awake gathers the buttons and routes their click,
 * select, deselect and pointer events into SelectButton and the enter and exit handlers, also
 * registering each button for input navigation. SelectButton makes the chosen button
 * non-interactable, slides the selection sprite onto it, reports the index through OnSelectButton
 * and moves the hover highlight there too. The first button is selected on every Show, and on
 * Start only when SelectFirst is set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Fenratro.UI
{
    [System.Obsolete]
    public class WgTabs : UISelectableWidget
    {
        [SerializeField] Image heldSprite;
        [SerializeField] Image selectSprite;

        public List<UIButton> Buttons = new List<UIButton>();

        int previousIndex = -1;
        int currentIndex = -1;

        public System.Action<int> OnSelectButton;

        //--
        //預設要被選擇的分頁
        //--
        public bool SelectFirst = false;

        protected override void Awake()
        {
            base.Awake();

            // Replaces the serialized list with the buttons found under this object, so indices
            // follow hierarchy order.
            Buttons = GetComponentsInChildren<UIButton>().ToList();

            foreach (var button in Buttons)
            {
                button.OnClickEvent.AddListener(() => SelectButton(button));
                // A click also makes the button the current input navigation target, so navigation
                // continues from the clicked tab.
                button.OnClickEvent.AddListener(() => InputSelectable.SetCurrentInputNavigation(button));
                button.OnSelectEvent.AddListener(() =>
                {
                    SelectButton(button);
                });
                // Losing selection only fades the hover highlight; the selection sprite stays on
                // the selected tab.
                button.OnDeselectEvent.AddListener(() => PointExitButton(button));

                button.OnPointerEnterEvent.AddListener(() => PointEnterButton(button));
                button.OnPointerExitEvent.AddListener(() =>
                {
                    PointExitButton(button);
                });
                InputSelectable.SetInputButton(button);
            }
        }

        protected override void Start()
        {
            if (SelectFirst)
                DoSelectFirst();
        }

        public override void Show()
        {
            base.Show();
            DoSelectFirst();
        }

        void DoSelectFirst()
        {
            if (Buttons.Count > 0)
                SelectButton(Buttons[0]);
        }

        protected override void OnDestroy()
        {
            foreach (var button in Buttons)
            {
                button.OnClickEvent.RemoveListener(() => SelectButton(button));
                button.OnClickEvent.RemoveListener(() => InputSelectable.SetCurrentInputNavigation(button));
                button.OnSelectEvent.RemoveListener(() => SelectButton(button));
                button.OnDeselectEvent.RemoveListener(() => PointExitButton(button));

                button.OnPointerEnterEvent.RemoveListener(() => PointEnterButton(button));
                button.OnPointerExitEvent.RemoveListener(() => PointExitButton(button));
            }
        }

        void Update()
        {
        }

        public void SelectButton(UIButton selectButton)
        {
            int i = 0;
            // selectedIndex is -1 when the button is not in Buttons, and that is the value
            // OnSelectButton receives.
            int selectedIndex = Buttons.IndexOf(selectButton);
            foreach (var button in Buttons)
            {
                // The selected button becomes non-interactable and all others interactable, so the
                // active tab cannot be clicked again while the rest can.
                bool isSelect = button == selectButton;
                button.Interactable = !isSelect;

                if (isSelect)
                {
                    currentIndex = i;
                }

                i++;
            }
            SelectTween(selectButton);
            OnSelectButton?.Invoke(selectedIndex);

            PointEnterButton(selectButton);
        }

        protected virtual void SelectTween(UIButton selectButton)
        {
            // Setting Transform.parent keeps the sprite's world position, so tweening its local
            // position to zero over 0.2 seconds slides it from the old tab onto the new one.
            SetSpriteTransfrom(selectSprite, selectButton.transform);
            if (selectSprite == null) return;
            selectSprite.transform.DOLocalMove(Vector3.zero, 0.2f).OnComplete(() => { });
        }

        protected virtual void PointEnterButton(UIButton selectTab)
        {
            SetSpriteTransfrom(heldSprite, selectTab.transform);
            PointEnterTween(selectTab);
        }

        protected virtual void PointEnterTween(UIButton selectButton)
        {
            if (heldSprite == null) return;
            // The hover highlight snaps onto the tab instead of sliding, then fades in over 0.2
            // seconds; exit fades it back out.
            heldSprite.transform.localPosition = Vector3.zero;
            heldSprite.DOFade(1, 0.2f);
        }

        protected virtual void PointExitButton(UIButton selectButton)
        {
            PointExitTween(selectButton);
        }

        protected virtual void PointExitTween(UIButton selectButton)
        {
            if (heldSprite == null) return;
            heldSprite.DOFade(0, 0.2f);
        }

        void SetSpriteTransfrom(Image sprite, Transform parent)
        {
            if (sprite == null) return;
            sprite.transform.parent = parent;
            // As first sibling the sprite renders behind the button's other children.
            sprite.transform.SetAsFirstSibling();
        }

        public void SetTabState(int index, bool noEffect)
        {
            Buttons[index].NoEffect = noEffect;
        }
    }
}
