/*
 * Moves its object along its own x axis by flowSpeed each fixed step, and jumps it back to
 * resetPositionX with y and z at 0 once local x passes endPositionX.
 */
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// 武功樹界面複製當背景用
    /// </summary>
    public class WgTalentFlowBackground : MonoBehaviour
    {

        [SerializeField]
        [DisplayName("流動效果速度")]
        private float flowSpeed = 0.6f;
        [SerializeField]
        private float endPositionX = 1825;
        [SerializeField]
        private float resetPositionX = -2015;

        void FixedUpdate()
        {
            transform.Translate(flowSpeed, 0, 0);
            if (transform.localPosition.x > endPositionX)
            {
                transform.localPosition = new Vector3(resetPositionX, 0, 0);
            }
        }
    }
}
