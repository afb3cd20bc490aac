/*
 * Shows one character's details in a UI panel and keeps them current. SetData binds an ICharacter
 * and fills every section. After that, the character's PropertyChanged, Equip.ValueChanged and
 * Data.ValueChanged events drive targeted refreshes through OnPropertyChanged, SetEquipment and
 * SetProperty. Equipment slots are WgEquip widgets looked up by EquipType in a dictionary built in
 * Awake, and their select, deselect and confirm presses are forwarded out through the OnEquipment
 * events. Labels are filled in Start from string-table keys, and an optional 3D avatar is created
 * in Awake, turned by dragging and destroyed in OnDestroy.
 */
using Artemis;
using Fenratro.Data;
using Fenratro.Logging;
using Fenratro.Utility;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Fenratro.Utility.Components;
using Fenratro.Data.TableData;

namespace Fenratro.UI
{
    /// <summary>
    /// 顯示人物資訊
    /// </summary>
    internal class WgCharacterOverview : UIBlock,
                                         IDragHandler
    {
        #region 表頭

        [SerializeField]
        private Text NameText;
        [SerializeField]
        private WgButton NicknameButton;
        [SerializeField]
        private Text NicknameText;
        [SerializeField]
        private Text DescriptionText;
        [SerializeField]
        private WgFilled HpFilled;
        [SerializeField]
        private WgFilled MpFilled;
        [SerializeField]
        private Text MaxApText;
        [SerializeField]
        private Text ApText;
        [SerializeField]
        private Text PhysiqueText;
        [SerializeField]
        private Text ExpFilledLabel;
        [SerializeField]
        private WgFilled ExpFilled;
        [SerializeField]
        private Text WeightLabel;
        [SerializeField]
        private Text WeightText;
        [SerializeField]
        private Text LevelLabel;
        [SerializeField]
        private Text LevelText;
        [SerializeField]
        private WgCharacterPersonality Personality;
        [SerializeField]
        private WgTalentRadar TalnetRadar;
        [SerializeField]
        private WgCharacterBuffer buffer;
        [SerializeField]
        private WgCharacterNormal normalBuff;
        [SerializeField]
        [DisplayName("目前裝備")]
        private List<WgEquip> wgEquips;
        /// <summary>
        /// Built in Awake with one key for every EquipType value. Types with no matching widget map
        /// to null, so a lookup by type always finds a key and callers check the widget with ?. or
        /// a null test.
        /// </summary>
        private Dictionary<EquipType, WgEquip> wgEquipDict = new Dictionary<EquipType, WgEquip>();
        [SerializeField]
        [DisplayName("目前裝備欄位名稱")]
        private List<Text> equipTexts;

        #endregion 表頭

        #region 3D模型

        [SerializeField]
        private bool isShow3DModel = false;
        [SerializeField]
        private GameObject show3DModelPrefab;

        /// <summary>
        /// Only created when isShow3DModel is set and stays null otherwise, which is why its users
        /// test that flag first.
        /// </summary>
        private Show3DModel show3DModel;

        #endregion 3D模型

        private StringTableController stringTable;

        private InventoryEx inventoryEx;

        /// <summary>
        /// 目前顯示的人物資料
        /// </summary>
        private ICharacter _characterData;
        /// <summary>
        /// Hash of the currently bound character, or int.MinValue after null was set;
        /// CheckCharacter compares against it to decide whether to rebind.
        /// </summary>
        private int _lastHash;

        /// <summary>
        /// Assigning runs CheckCharacter, so setting a new character also subscribes to its events
        /// instead of only storing it.
        /// </summary>
        private ICharacter characterData
        {
            get => _characterData;
            set => CheckCharacter(value);
        }

        private string _majorWeaponID;
        private string _minorWeaponID;

        #region 裝備交換

        /// <summary>
        /// Raised when a slot is selected, with that slot's RectTransform and the item the
        /// character has in it, which is null for an empty slot.
        /// </summary>
        public event Action<RectTransform, InventoryEx> OnEquipmentSelect;
        public event Action OnEquipmentDeselect;
        /// <summary>
        /// Raised from OnCancelDown only for a slot that holds an item; the bool a handler returns
        /// is not used here.
        /// </summary>
        public event Func<EquipType, bool> OnEquipmentCancel;

        /// <summary>
        /// Carries the dragged item's icon while a drag is in progress; OnEndDrag parks it at
        /// (3000, 3000) with no sprite.
        /// </summary>
        [SerializeField]
        private Image dragImage;
        private WgEquip currentDragCell;

        #endregion 裝備交換

        protected override void Awake()
        {
            base.Awake();
            stringTable = new StringTableController();

            // For each EquipType value, the first widget in wgEquips with that equipType is
            // registered and wired; later widgets with the same type are neither added nor given
            // listeners.
            foreach (EquipType type in Enum.GetValues(typeof(EquipType)))
            {
                foreach (WgEquip w in wgEquips)
                {
                    if (w.equipType == type && !wgEquipDict.ContainsKey(type))
                    {
                        // Each lambda captures its own w, so the handler reports that widget's
                        // equipType.
                        w.Confrim.DownEvent.AddListener(() => { OnCancelDown(w.equipType); });
                        w.SelectEvent.AddListener(() => { OnSelect(w.equipType); });
                        w.DeselectEvent.AddListener(() => { OnEquipmentDeselect?.Invoke(); });

                        wgEquipDict.Add(type, w);
                    }
                }

                if (!wgEquipDict.ContainsKey(type))
                {
                    wgEquipDict.Add(type, null);
                }
            }

            #region 設置3D模型

            // Instantiate is called without a parent, so the model is not a child of this panel
            // and OnDestroy has to destroy it separately.
            if (isShow3DModel)
            {
                GameObject go = UnityEngine.Object.Instantiate(show3DModelPrefab);
                show3DModel = go.GetComponent<Show3DModel>();
            }

            #endregion 設置3D模型
        }

    #region 檢查與設置交換

        /// <summary>
        /// A drag starts only when the character has an item in that slot; the slot's icon is
        /// hidden and its background shown while dragImage carries the sprite.
        /// </summary>
        private void OnBeginDrag(WgEquip cell)
        {
            if (_characterData.Equip[cell.equipType] == null)
            {
                return;
            }
            currentDragCell = cell;

            dragImage.sprite = currentDragCell.GetIconImage();

            currentDragCell.ShowItemImage(false);

            currentDragCell.ShowBGImage(true);
        }

        private void DragEvent()
        {
            if (currentDragCell == null)
            {
                return;
            }
            // Moves the drag image to the mouse each time this runs, and does nothing when no drag
            // has begun.
            dragImage.transform.position = Input.mousePosition;
        }

        private void OnEndDrag(WgEquip cell)
        {
            if (currentDragCell == null)
            {
                return;
            }

            Vector3 mouse_pos = dragImage.transform.position;
            // The cell's diagonal size is the drop tolerance: for a 100 by 100 cell it is about
            // 141.4. Releasing the drag image 200 units from the cell's position cancels that slot
            // through OnCancelDown, while releasing it 50 units away restores the slot's icon.
            var cell_size = cell.GetComponent<RectTransform>().sizeDelta.magnitude;

            if (Mathf.Abs(Vector2.Distance(mouse_pos, cell.transform.position)) > cell_size)
            {
                OnCancelDown(cell.equipType);
            }
            else
            {
                cell.ShowBGImage(false);
                cell.ShowItemImage(true);
            }

            dragImage.transform.position = new Vector3(3000, 3000);
            dragImage.sprite = null;
            // Clearing currentDragCell ends the drag, so later DragEvent and OnEndDrag calls
            // return at once.
            currentDragCell = null;
        }

    #endregion 檢查與設置交換

        protected override void Start()
        {
            base.Start();
            NicknameButton.Confrim.DownEvent.AddListener(OnNicknameButtonClick);
            LevelLabel.text = stringTable["UITeamLevelLabel"];
            ExpFilledLabel.text = stringTable["UITeamExpLabel"];
            WeightLabel.text = stringTable["UITeamWeightLabel"];

            Personality.SetText(
                stringTable["UITeamPersonality1"],
                stringTable["UITeamPersonality2"],
                stringTable["UITeamPersonality3"],
                stringTable["UITeamPersonality4"],
                stringTable["UITeamPersonality5"]);

            // The i-th text gets key "UITeamEquipColumn" + i, so the first one reads
            // "UITeamEquipColumn0"; a missing entry leaves the text empty.
            for (int i = 0; i < equipTexts.Count; i++)
            {
                equipTexts[i].text = stringTable["UITeamEquipColumn" + i] ?? string.Empty;
            }
        }

        protected override void OnDestroy()
        {
            // Unsubscribing here stops the bound character's events from calling into a destroyed
            // panel.
            RemoveListener();
            if (isShow3DModel && show3DModel != null)
            {
                Destroy(show3DModel.gameObject);
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Rebinds only when the new value's hash differs from _lastHash, so setting the same
        /// character again keeps its existing subscriptions and does not add the handlers a second
        /// time. A different character first has the old one's handlers removed, then gets all
        /// three events subscribed. A null value hashes as int.MinValue, so setting null twice in a
        /// row does nothing the second time.
        /// </summary>
        private void CheckCharacter(ICharacter data)
        {
            if ((data?.GetHashCode() ?? int.MinValue) != _lastHash)
            {
                RemoveListener();
                if (data != null)
                {
                    _lastHash = data.GetHashCode();
                    _characterData = data;
                    _characterData.PropertyChanged += OnPropertyChanged;
                    _characterData.Equip.ValueChanged += SetEquipment;
                    _characterData.Data.ValueChanged += SetProperty;
                }
                else
                {
                    _lastHash = int.MinValue;
                }
            }
        }

        private void RemoveListener()
        {
            if (_characterData != null)
            {
                _characterData.PropertyChanged -= OnPropertyChanged;
                _characterData.Equip.ValueChanged -= SetEquipment;
                _characterData.Data.ValueChanged -= SetProperty;
            }
        }

        /// <summary>
        /// Only name, level and experience changes refresh anything, and other property names are
        /// ignored. SurName and Name both redraw the combined name.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs arg)
        {
            switch (arg.PropertyName)
            {
                case "SurName":
                case "Name":
                    SetName();
                    break;

                case "Level":
                    SetLevel();
                    break;

                case "Exp":
                    SetExp();
                    break;
            }
        }

        /// <summary>
        /// Refreshes the widget tied to one character property. The HP and MP bars, Moral and
        /// Madness read current values from characterData.Data, so either key of a pair redraws the
        /// whole pair. AP, MaxAP and Physique take their value from the property argument and get
        /// null text when it is omitted, which is why SetData fills those three directly.
        /// </summary>
        private void SetProperty(CharacterProperty type, Property property = null)
        {
            switch (type)
            {
                case CharacterProperty.HP:
                case CharacterProperty.MaxHP:
                    if (HpFilled != null)
                    {
                        HpFilled.SetValue(characterData.Data[CharacterProperty.HP].Value, characterData.Data[CharacterProperty.MaxHP].Value);
                    }
                    break;

                // MP changes also start a weight recalculation.
                case CharacterProperty.MP:
                case CharacterProperty.MaxMP:
                    if (MpFilled != null)
                    {
                        MpFilled.SetValue(characterData.Data[CharacterProperty.MP].Value, characterData.Data[CharacterProperty.MaxMP].Value);
                    }
                    //裝備重量
                    SetWeight();
                    break;

                case CharacterProperty.AP:
                    if (ApText != null)
                    {
                        ApText.text = property?.Value.ToString();
                    }
                    break;

                case CharacterProperty.MaxAP:
                    if (MaxApText != null)
                    {
                        MaxApText.text = property?.Value.ToString();
                    }
                    break;

                case CharacterProperty.Physique:
                    if (PhysiqueText != null)
                    {
                        PhysiqueText.text = property?.Value.ToString();
                    }
                    break;

                case CharacterProperty.Moral:
                    Personality.SetMoral(characterData.Data[CharacterProperty.Moral].Value);
                    break;

                case CharacterProperty.Madness:
                    Personality.SetMadness(characterData.Data[CharacterProperty.Madness].Value);
                    break;

                // Any of the three status values rebuilds the status display from all three
                // current values.
                case CharacterProperty.Injured:
                case CharacterProperty.Wounded:
                case CharacterProperty.Poisoned:
                    SetBuffers();
                    break;

                // RecoverAP and Speed have no widget on this panel.
                case CharacterProperty.RecoverAP:
                case CharacterProperty.Speed:
                default:
                    break;
            }
        }

        /// <summary>
        /// 設置裝備額重
        /// </summary>
        private void SetWeight()
        {
            // Sums Weight over every slot holding an EquipInventoryItem and compares the total
            // with MaxWeight. The total is red when it is over the limit and white otherwise; for
            // example, weight 12 with MaxWeight 10 gives "<color=#FF0000>12</color> / 10".
            Action setWeight = () =>
            {
                if (WeightText != null)
                {
                    int weight = 0;
                    foreach (var equip in characterData.Equip)
                    {
                        if (equip.Value != null
                            && equip.Value.Item != null
                            && equip.Value.Item is EquipInventoryItem)
                        {
                            weight += equip.Value.Weight;
                        }
                    }

                    int maxWeight = characterData.MaxWeight;

                    string color;
                    if (weight > maxWeight)
                    {
                        color = "<color=#FF0000>";
                    }
                    else
                    {
                        color = "<color=#FFFFFF>";
                    }
                    WeightText.text = $"{color}{weight}</color> / {maxWeight}";
                }
            };


            // The sum runs when a 0.01 Timer fires rather than inline, so it reads
            // characterData.Equip as it stands at that later point.
            new Timer(0.01f, () =>
            {
                setWeight();
            }).Start();
        }

        /// <summary>
        /// 移除裝備
        /// </summary>
        /// <param name="type"></param>
        private void RemoveEquipment(EquipType type)
        {
            // Clears the slot widget if the type has one, then schedules a weight update.
            wgEquipDict[type]?.RemoveEquip();
            SetWeight();
        }

        /// <summary>
        /// Matches the Equip.ValueChanged signature; the previous item is ignored and only the new
        /// one is shown.
        /// </summary>
        private void SetEquipment(EquipType type, InventoryEx lastEquip, InventoryEx equip)
        {
            SetEquipment(type, equip);
        }

        /// <summary>
        /// A null entry, or one with no Item, clears the slot; in the no-Item case the character's
        /// own slot is also set to null. A Book slot shows the character's LearningSkillNode and
        /// skips the weight update, while every other type schedules one.
        /// </summary>
        private void SetEquipment(EquipType type, InventoryEx equip)
        {
            if (equip == null)
            {
                RemoveEquipment(type);
                return;
            }

            if (equip.Item == null)
            {
                _characterData.Equip[type] = null;
                RemoveEquipment(type);
                return;
            }

            if (type == EquipType.Book)
            {
                var learningSkillNode = characterData.LearningSkillNode;
                wgEquipDict[type]?.SetEquip(equip, learningSkillNode);
            }
            else
            {
                wgEquipDict[type]?.SetEquip(equip);
                SetWeight();
            }
        }

        /// <summary>
        /// 設置經驗值
        /// </summary>
        private void SetExp()
        {
            // Besides the experience bar, also refreshes the Book slot's skill name and progress
            // from LearningSkillNode.
            if (ExpFilled != null)
            {
                ExpFilled.SetValue(characterData.Exp, characterData.MaxExp);
            }
            if (wgEquipDict[EquipType.Book] != null)
            {
                wgEquipDict[EquipType.Book].SetBookLearningSkillNode(characterData.LearningSkillNode);
            }
        }

        /// <summary>
        /// 設置姓名
        /// </summary>
        private void SetName()
        {
            if (NameText != null)
            {
                NameText.text = (characterData.SurName + characterData.Name);
            }
        }

        /// <summary>
        /// 設置等級
        /// </summary>
        private void SetLevel()
        {
            if (LevelText != null)
            {
                LevelText.text = (characterData.Level).ToString();
            }
        }

        /// <summary>
        /// 設置人物 buff
        /// </summary>
        private void SetBuffers()
        {
            if (characterData == null)
            {
                return;
            }

            int wounded = characterData.Data[CharacterProperty.Wounded].Value;
            int injured = characterData.Data[CharacterProperty.Injured].Value;
            int poisoned = characterData.Data[CharacterProperty.Poisoned].Value;

            // Wraps one dictionary of the Wounded, Injured and Poisoned values as the single
            // element of the object array passed to UpdtaeView.
            buffer.UpdtaeView(new object[]
            {
                new Dictionary<CharacterProperty, int>
                {
                    { CharacterProperty.Wounded, wounded },
                    { CharacterProperty.Injured, injured },
                    { CharacterProperty.Poisoned, poisoned }
                }
            });
        }

        /// <summary>
        /// 設置資料
        /// </summary>
        /// <param name="data"></param>
        public void SetData(ICharacter data)
        {
            // 將滑鼠指標從目前的Input field中拿掉
            InputSelectable.SetCurrent(null);
            // 設置人物
            characterData = data;

            // 設置姓名
            SetName();
            if (NicknameText != null)
            {
                // When the character has no nickname, the "defaultNickname" entry is marked
                // available and not new and assigned to the character, so showing the panel also
                // changes the character's data.
                if (characterData.Nickname == null)
                {
                    var nickname = Game.Data.Get<NicknameItem>("defaultNickname");
                    if (nickname != null)
                    {
                        nickname.isAvailable = true;
                        nickname.isNew = false;
                        data.Nickname = nickname;
                    }
                }
                // Falls back to the "UITeamNoNickname" string when no nickname could be set.
                NicknameText.text = characterData.Nickname?.Name ?? stringTable.GetValue("UITeamNoNickname");
            }

            if (DescriptionText != null)
            {
                DescriptionText.text = characterData.Description;
            }
            // 設置HP
            SetProperty(CharacterProperty.HP);
            // 設置MP
            SetProperty(CharacterProperty.MP);
            // 設置品德
            SetProperty(CharacterProperty.Moral);
            // 設置癲狂
            SetProperty(CharacterProperty.Madness);
            // 設置經驗值
            SetExp();
            // 設置等級
            SetLevel();
            // 設置人物buff
            SetBuffers();

            // normalBuff receives only the character Id and looks up the rest itself.
            if (normalBuff != null)
            {
                normalBuff.SetCharacterId(characterData.Id);
            }


            // 設置AP
            if (ApText != null)
            {
                ApText.text = data.Data[CharacterProperty.AP].Value.ToString();
            }
            // 設置Max AP
            if (MaxApText != null)
            {
                MaxApText.text = data.Data[CharacterProperty.MaxAP].Value.ToString();
            }
            // 設置Physique
            if (PhysiqueText != null)
            {
                PhysiqueText.text = data.Data[CharacterProperty.Physique].Value.ToString();
            }

            #region 設置人物3D模型

            // A failing avatar setup is logged and does not stop the equipment slots below from
            // being filled.
            if (isShow3DModel)
            {
                try
                {
                    show3DModel.SetAvatar(characterData);
                }
                catch (Exception e)
                {
                    Logger.LogError($"在顯示人物3D模型時出了問題 : {e}");
                }
            }

            #endregion 設置人物3D模型

            // Each slot is cleared first and refilled only when it holds an item with an Item set,
            // so slots left from the previously shown character are emptied. The Fashion slot
            // widget is made active on every call.
            if (characterData.Equip != null)
            {
                foreach (var equip in characterData.Equip)
                {
                    if (equip.Key == EquipType.Fashion)
                    {
                        wgEquipDict[equip.Key].gameObject.SetActive(true);
                    }

                    // 移除裝備
                    RemoveEquipment(equip.Key);
                    // 設置裝備
                    if (equip.Value != null && equip.Value.Item != null)
                    {
                        // 設置裝備
                        SetEquipment(equip.Key, equip.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Opens an overlay and the nickname window. The window receives the character (null if it
        /// is not a Character) and two callbacks: one writes the chosen nickname into NicknameText
        /// and the other closes the overlay.
        /// </summary>
        private void OnNicknameButtonClick()
        {
            var overlay = Game.UI.Open<UIOverlay>();
            var uiNickname = Game.UI.Open<UINickname>();


            uiNickname.Character = _characterData as Character;

            uiNickname.UpdateNickName = (nickname) =>
            {
                NicknameText.text = nickname;
            };

            uiNickname.CloseOverlay = () =>
            {
                overlay.Close();
            };
        }

        /// <summary>
        /// Rotates the avatar around its up axis by the negative horizontal pointer delta; for
        /// example, dragging 10 pixels to the right turns it by -10 degrees.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (isShow3DModel && show3DModel.avatarObject != null)
            {
                show3DModel.avatarObject.transform.Rotate(Vector3.up, -eventData.delta.x);
            }
        }

        /// <summary>
        /// Reads the slot widget's transform directly, so this relies on the type having a
        /// registered widget.
        /// </summary>
        private void OnSelect(EquipType type)
        {
            RectTransform rect = wgEquipDict[type].transform as RectTransform;
            InventoryEx inventoryEx = characterData.Equip[type];

            OnEquipmentSelect?.Invoke(rect, inventoryEx);
        }

        /// <summary>
        /// An empty slot raises nothing, so listeners only see cancel requests for equipped items.
        /// </summary>
        private void OnCancelDown(EquipType type)
        {
            if (_characterData.Equip[type] == null)
            {
                return;
            }
            OnEquipmentCancel?.Invoke(type);
        }
    }
}
