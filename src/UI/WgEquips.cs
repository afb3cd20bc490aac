/*
 * Labels each equipment cell under cellPareant with string-table text when the block starts, using
 * each cell's position in the child order.
 */
using Fenratro.Flow;
using Fenratro.Pipeline.TableObject;
using Fenratro.Utility;
using MoreLinq;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WgEquips : UIBlock
    {
        [SerializeField]
        private Transform cellPareant;

        private StringTableController stringTable;

        protected override void Awake()
        {
            base.Awake();
            stringTable = new StringTableController();
        }

        protected override void Start()
        {
            base.Start();
            var equips = cellPareant
              .GetComponentsInChildren<WgEquip>(true)
              .ToList();

            for (int i = 0; i < equips.Count; i++)
            {
                // Inactive cells are included, and index i picks key "UITeamEquipColumn" + i, so
                // the first cell found gets "UITeamEquipColumn0". A missing entry leaves the
                // cell's first child Text empty.
                equips[i]
                  .GetComponentInChildren<Text>()
                  .text = stringTable["UITeamEquipColumn" + i] ?? string.Empty;
            }
        }
    }
}
