using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>An NPC's way of moving (行走策略): its speeds and how far it wanders.</summary>
    [DelimitedRecord("\t")]
    public class MoveTypeItem : Fenratro.Data.Item
    {
        float walkSpeed;
        float runSpeed;
        float wanderRadius;

        [FieldOrder(5), DisplayName("走路速度")]
        public float WalkSpeed
        {
            get => walkSpeed;
            set { if (walkSpeed == value) return; walkSpeed = value; OnPropertyChanged(nameof(WalkSpeed)); }
        }

        [FieldOrder(10), DisplayName("跑步速度")]
        public float RunSpeed
        {
            get => runSpeed;
            set { if (runSpeed == value) return; runSpeed = value; OnPropertyChanged(nameof(RunSpeed)); }
        }

        [FieldOrder(15), DisplayName("遊蕩半徑")]
        public float WanderRadius
        {
            get => wanderRadius;
            set { if (wanderRadius == value) return; wanderRadius = value; OnPropertyChanged(nameof(WanderRadius)); }
        }
    }
}
