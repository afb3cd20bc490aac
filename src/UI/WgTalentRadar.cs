using UnityEngine;

namespace Fenratro.UI
{
    public class WgTalentRadar : MonoBehaviour
    {
    }
}
