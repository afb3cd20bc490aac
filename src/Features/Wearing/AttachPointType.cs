namespace Fenratro.Features.Wearing
{
    /// <summary>The bones of a model that wear attachments (WearItem's slots, "ha_" + slot name).</summary>
    public enum AttachPointType
    {
        ha_Head_F, ha_Head_L, ha_Head_R,
        ha_Hand_L, ha_Hand_R,
        ha_Forearm_L, ha_Forearm_R,
        ha_UpperArm_L, ha_UpperArm_R,
        ha_Spine1_F, ha_Spine1_B, ha_Spine1_BL, ha_Spine1_BR,
        ha_Pelvis_F, ha_Pelvis_L, ha_Pelvis_R, ha_Pelvis_B, ha_Pelvis_BL, ha_Pelvis_BR,
        ha_Clavicle_L, ha_Clavicle_R
    }
}
