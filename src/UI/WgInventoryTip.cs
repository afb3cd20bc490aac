/*
 * Fills a tooltip for an inventory item by writing rows into the base tip's cell list through a
 * running cursor, idx, which ShowTip resets to zero. Rows are grouped by slot: slots 0 to 7 for
 * title, level and stat rows, 8 to 12 for effect rows, and 13 for a usage warning.
 * DisableBaseCell, DisableEffectCell and DisableWarning blank what a section left unused and move
 * the cursor to the next section's start. Equipment, normal items and the remaining skill-tree
 * items each fill these sections their own way, then the effect block is toggled and the tip is
 * shown at the target.
 */
using System.Collections.Generic;
using System.Linq;
using Fenratro.Data;
using Fenratro.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WgInventoryTip : WgTip
    {
        [SerializeField] private GameObject effectBlock = null;
        [SerializeField] private GameObject partitionLine = null;
        [SerializeField] private Sprite warnimgImage = null;
        [SerializeField] private Text effectTitle = null;

        /// <summary>
        /// Handle of a layout coroutine; Hide stops it so no late reposition runs on a hidden tip.
        /// </summary>
        private Coroutine coroutine;
        /// <summary>
        /// Index of the next cell to write; SetColor and SetCell both act on cells[idx], so a row's
        /// colors must be set before the SetCell that advances past it.
        /// </summary>
        private int idx;

        protected override void Awake()
        {
            base.Awake();
            // Starts hidden so the tip appears only through ShowTip.
            Hide();
        }

        public override void Hide()
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = null;
            base.Hide();
        }

        public void ShowTip(RectTransform targetTransform, InventoryEx itemEx)
        {
            // A null item deactivates the object directly and leaves the cells as the last tip
            // left them.
            if (itemEx is null)
            {
                gameObject.SetActive(false);
                return;
            }

            idx = 0;
            // isEffect stays true only while no section writes a row; at the end it decides
            // whether the partition line and effect block show.
            bool isEffect = true;

            InventoryItem item = itemEx.Item;

            SetColor(itemEx.LevelColor, Color.white);
            // Title row is the quality prefix plus name with the description beside it; the second
            // SetColor colors the level row, since SetCell has already moved idx on.
            SetCell(null, itemEx.QualityTitle + item.Name, item.Description);
            SetColor(itemEx.LevelColor, Color.white);
            SetCell(null, StringTable($"InventoryLevel{(int)itemEx.Level}"), string.Empty);

            if (item is EquipInventoryItem)
            {   
                var equipItem = item as EquipInventoryItem;
                if (itemEx.Hurt.HasData())
                {
                    bool hasHurt = false;
                    int emptyCell = 1;
                    foreach (var hurt in itemEx.Hurt)
                    {
                        if (hurt.Value != 0)
                        {
                            // Each nonzero hurt entry becomes a yellow and magenta row showing
                            // GetHurt's pair as attack-defence, e.g. 12-5.
                            var (attack, defence) = itemEx.GetHurt(hurt.Key);

                            SetColor(Color.yellow, Color.magenta);
                            SetCell(null, StringTable($"Hurt{(int)hurt.Key}"), $"{attack}-{defence}");

                            emptyCell++;
                            hasHurt = true;
                        }
                    }
                    // emptyCell starts at 1 and counts written rows, so exactly one row (emptyCell
                    // 2) adds a blank, hidden slot and the next group starts one slot later; two
                    // or more rows add none.
                    if (emptyCell < 3 && hasHurt) SetCell(null, string.Empty, string.Empty);
                }
                if (equipItem.Property != null)
                {
                    bool hasProperty = false;
                    int emptyCell = 1;
                    foreach (var property in equipItem.Property)
                    {
                        if (property.Value != 0)
                        {
                            // Signed text for the stat: 5 gives +5, -3 gives -3; zero values were
                            // skipped above.
                            string valueText = "+";
                            if (property.Value > 0)
                            {
                                valueText = "+" + property.Value;
                            }
                            else
                            {
                                valueText = "-" + Mathf.Abs(property.Value);
                            }
                            SetCell(null, StringTable($"CharacterProperty{(int)property.Key}"), valueText);
                            emptyCell++;
                            hasProperty = true;
                        }
                    }
                    if (emptyCell < 3 && hasProperty) SetCell(null, string.Empty, string.Empty);
                }
                // Equipment always shows the partition line and effect block, even with no stat or
                // effect rows.
                isEffect = false;
                
                // Blanks the remaining base slots below 8 so effect rows start at slot 8.
                DisableBaseCell();

                if (itemEx.EffectId.HasData())
                {
                    foreach (var tip in itemEx.EffectId)
                    {
                        // Empty IDs and "0" are skipped; an ID with no matching BufferItem is
                        // logged and skipped without taking a slot.
                        if (!tip.IsNullOrEmpty() && !tip.Equals("0"))
                        {
                            var buffItem = Fenratro.Game.Data.Get<BufferItem>(tip);
                            if (buffItem == null)
                            {
                                Logger.LogError($"找不到 ID = {tip} 的 Buffer");
                                continue;
                            }
                            SetCell(null, buffItem.Name, buffItem.Desc);
                            isEffect = false;
                        }
                    }
                }

                // Quench effects are listed the same way, after the effect IDs and in the same
                // effect section.
                if (itemEx.QuenchEffect.Count > 0)
                {
                    foreach (var tip in itemEx.QuenchEffect)
                    {
                        if (!tip.IsNullOrEmpty() && !tip.Equals("0"))
                        {
                            var buffItem = Fenratro.Game.Data.Get<BufferItem>(tip);
                            if (buffItem == null)
                            {
                                Logger.LogError($"找不到 ID = {tip} 的 Buffer");
                                continue;
                            }
                            SetCell(null, buffItem.Name, buffItem.Desc);
                            isEffect = false;
                        }
                    }
                }

                // Equipment writes no warning row, so after the effect section closes at 13, slot
                // 13 is blanked.
                DisableEffectCell();
                DisableWarning();
            }
            else if (item is NormalInventoryItem)
            {
                var normalItem = item as NormalInventoryItem;
                if (normalItem.Property != null)
                {
                    int emptyCell = 1;
                    foreach (var property in normalItem.Property)
                    {
                        if (property.Value != 0)
                        {
                            SetCell(null, StringTable($"CharacterProperty{(int)property.Key}"), $"{property.Value}");
                            emptyCell++;
                        }
                    }
                    // Unlike the equipment branch, padding needs no written row: zero or one
                    // nonzero stat adds a blank slot, and isEffect is cleared whenever Property
                    // exists.
                    if (emptyCell < 3) SetCell(null, string.Empty, string.Empty);
                    isEffect = false;
                }

                // These five types also show hardness, weight and durability rows.
                if (normalItem.Type == InventoryType.Cutting || normalItem.Type == InventoryType.Cooking || normalItem.Type == InventoryType.Mix || normalItem.Type == InventoryType.Smear_Poison || normalItem.Type == InventoryType.Grass_Poison)
                {
                    SetCell(null, StringTable("Hardness"), normalItem.Hardness.ToString());
                    SetCell(null, StringTable("Weight"), normalItem.Weight.ToString());
                    SetCell(null, StringTable("Durability"), normalItem.Durability.ToString());
                    isEffect = false;
                }
                
                DisableBaseCell();
                
                if (itemEx.EffectId.HasData())
                {
                    foreach (var tip in itemEx.EffectId)
                    {
                        if (!tip.IsNullOrEmpty() && !tip.Equals("0"))
                        {
                            var buffItem = Fenratro.Game.Data.Get<BufferItem>(tip);
                            if (buffItem == null)
                            {
                                Logger.LogError($"找不到 ID = {tip} 的 Buffer");
                                continue;
                            }
                            SetCell(null, buffItem.Name, buffItem.Desc);
                            isEffect = false;
                        }
                    }
                }

                // hp is the first nonzero value among the buffer's properties; its absolute value
                // fills the description's format slot (-30 puts in 30), and the UITeamDuration
                // text with the total time follows a full-width comma.
                if (normalItem.normalBuffer != null)
                {
                    string time = string.Format(StringTable("UITeamDuration"), normalItem.normalBuffer.TotalTime);
                    int hp = normalItem.normalBuffer.Property.Where(buff => buff.Value != 0).FirstOrDefault().Value;
                    string effect = string.Format(normalItem.normalBuffer.Description, Mathf.Abs(hp)) + "，" + time;
                    SetCell(null, normalItem.Name, effect);
                    isEffect = false;
                }
                
                DisableEffectCell();

                // The warning row gets a single space as its first text so WgTipCell keeps the
                // cell visible; Battle and None pick a tip keyed by their enum number, otherwise
                // the two poison types get the plain InventoryTip text.
                if (normalItem.UseTIme == InventoryUseTime.Battle || normalItem.UseTIme == InventoryUseTime.None)
                {
                    SetCell(warnimgImage, " ", StringTable("InventoryTip" + (int)normalItem.UseTIme));
                    isEffect = false;
                }
                else if (normalItem.Type == InventoryType.Smear_Poison || normalItem.Type == InventoryType.Grass_Poison)
                {
                    SetCell(warnimgImage, " ", StringTable("InventoryTip"));
                    isEffect = false;
                }

                DisableWarning();
            }
            else
            {
                // Items that are neither equipment nor normal are read as skill-tree items; they
                // skip both sections and can only add a character restriction row.
                var skillTreeItem = item as SkillTreeItem;
                DisableBaseCell();
                DisableEffectCell();
                if (skillTreeItem.CharacterOnlyList.HasData())
                {
                    string characterName = StringTable("InventoryTip99");
                    foreach (var characterId in skillTreeItem.CharacterOnlyList)
                    {
                        string name = string.Empty;
                        // The player tag matches case-insensitively and uses the player's surname
                        // plus name; other IDs resolve through the entity manager, falling back to
                        // an empty name.
                        if (characterId.Equals(GameConfig.PlayerTag, System.StringComparison.OrdinalIgnoreCase))
                        {
                            name = Game.PlayData.Player.SurName + Game.PlayData.Player.Name;                            
                        }
                        else
                        {
                            name = Game.EntityManager.GetComponent<CharacterData>(characterId)?.Name ?? string.Empty;
                        }

                        // Names already in the text are not repeated; an empty name is contained
                        // in any string, so characters without a name add nothing.
                        if (!characterName.Contains(name))
                        {
                            characterName += name + "、";
                        }
                    }
                    // Drops the final character, the trailing separator, e.g. prefix + "A、B、"
                    // becomes prefix + "A、B".
                    characterName = characterName.Substring(0, characterName.Length - 1);
                    SetCell(warnimgImage, " ", characterName);
                    isEffect = false;
                }
                DisableWarning();
            }

            partitionLine.SetActive(!isEffect);
            effectBlock.SetActive(!isEffect);
            target = targetTransform;
            Show();
        }

        /// <summary>
        /// Re-enables the vertical layout a frame late and waits another frame so the height
        /// reflects it, then lifts the tip if its bottom edge is below y 0: y 100 with height 150
        /// gives a bottom of -50, so it moves up 50 to y 150.
        /// </summary>
        System.Collections.IEnumerator UpdateLayout()
        {
            yield return new WaitForEndOfFrame();
            GetComponent<VerticalLayoutGroup>().enabled = true;
            yield return new WaitForEndOfFrame();
            var y = transform.position.y - GetComponent<RectTransform>().rect.height; //判斷下邊界
            var offsetY = 0f - y;

            if (offsetY > 0)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + offsetY, 0);
            }
        }

        void SetColor(Color color1, Color color2)
        {
            // Writes past the end of cells are ignored and, in SetCell, do not advance idx.
            if (cells.Count <= idx) return;
            cells[idx].Color_1 = color1;
            cells[idx].Color_2 = color2;
        }

        void SetCell(Sprite sprite, string text1, string text2)
        {
            if (cells.Count <= idx) return;
            cells[idx].Image = sprite;
            cells[idx].Text_1 = text1;
            cells[idx].Text_2 = text2;
            // Writing slot 2, 4 or 6 turns on child 0, 1 or 2 of the effect block, one child per
            // pair of rows.
            if (idx == 2) effectBlock.transform.GetChild(0).gameObject.SetActive(true);
            if (idx == 4) effectBlock.transform.GetChild(1).gameObject.SetActive(true);
            if (idx == 6) effectBlock.transform.GetChild(2).gameObject.SetActive(true);
            idx++;
        }

        void DisableBaseCell()
        {
            // Each blank goes through SetCell, which turns on a child at slots 2, 4 and 6; the
            // checks below turn it back off so unused pairs stay hidden.
            for (int i = idx; i < 8; i++)
            {
                SetCell(null, string.Empty, string.Empty);
                if (i == 2) effectBlock.transform.GetChild(0).gameObject.SetActive(false);
                if (i == 4) effectBlock.transform.GetChild(1).gameObject.SetActive(false);
                if (i == 6) effectBlock.transform.GetChild(2).gameObject.SetActive(false);
            }
            idx = 8;
        }

        void DisableEffectCell()
        {
            // The effect title shows only if the cursor is past 8, meaning at least one effect row
            // was written; remaining slots up to 12 are blanked and the cursor moves to 13.
            effectTitle.text = StringTable("BaseEffect");
            effectTitle.gameObject.SetActive(idx > 8);
            for (int i = idx; i < 13; i++)
            {
                SetCell(null, string.Empty, string.Empty);
            }
            idx = 13;
        }

        void DisableWarning()
        {
            // Slot 13 is blanked only while still unused; a cursor past 13 means a warning row was
            // written there.
            if(idx > 13) { return; }
            SetCell(null, string.Empty, string.Empty);
        }
    }
}
