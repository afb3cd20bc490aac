/*
 * Describes a teleport destination with a name and a world position read from data, plus an
 * availability flag set at runtime. MoveHere does nothing unless isAvailable is true. When it is,
 * MoveHere sends a TELEPORTER event to the game state machine with a target one unit above
 * Position, and whoever handles that event performs the move. Move instead places the player, or a
 * given object, directly at that same raised point.
 */
using FileHelpers;
using Fenratro.FSM.Main;
using System;
using Fenratro.Data.Converter;
using UnityEngine;

namespace Fenratro.Data
{

    public class TeleporterItem : Item, ITeleporterInfo, IMapInfoBase
    {
        private string name;
        [FileHelpers.FieldOrderAttribute(5)]
        [DisplayName("名稱")]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (global::System.String.Equals(this.name, value, global::System.StringComparison.Ordinal))
                    return;
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// Vector3Converter reads this column from its text form; the setter compares with Vector3
        /// ==, so a nearly equal position counts as unchanged.
        /// </summary>
        private UnityEngine.Vector3 position;
        [DisplayName("位置")]
        [FileHelpers.FieldOrderAttribute(10)]
        [FileHelpers.FieldConverterAttribute(typeof(Vector3Converter))]
        public UnityEngine.Vector3 Position
        {
            get
            {
                return this.position;
            }
            set
            {
                if (this.position == value)
                    return;
                this.position = value;
                this.OnPropertyChanged("Position");
            }
        }
        /// <summary>
        /// FieldHidden keeps this out of the file columns, so it starts false and MoveHere sends
        /// nothing until it is set.
        /// </summary>
        private bool available;
        [FileHelpers.FieldHiddenAttribute]
        public bool isAvailable
        {
            get
            {
                return available;
            }
            set
            {
                if (this.available == value)
                    return;
                this.available = value;
                this.OnPropertyChanged("isAvailable");
            }
        }
        [FileHelpers.FieldHiddenAttribute]
        private float fadeInTime = 0.5f;
        [FileHelpers.FieldHiddenAttribute]
        private float fadeOutTime = 2.0f;
        [FileHelpers.FieldHiddenAttribute]
        private float delayTime = 0.5f;

        /// <summary>
        /// Forwards to the overload with a null object.
        /// </summary>
        public void MoveHere()
        {
            MoveHere(null);
        }

        public void MoveHere(GameObject gameObject)
        {
            if (isAvailable)
            {
                var e = new TelporterEventArgs();
                // Adding Vector3.up lifts the target one unit above the stored point.
                e.Position = Position + Vector3.up;
                Game.FSM.SendEvent("TELEPORTER", e);
            }
        }

        private void Move(GameObject gameObject)
        {
            // A null object means the player: it moves the transform of Game.PlayerFSM.Player.
            if (gameObject == null)
            {
                Game.PlayerFSM.Player.transform.position = Position + Vector3.up;
            }
            else
            {
                gameObject.transform.position = Position + Vector3.up;
            }
        }
    }
}
