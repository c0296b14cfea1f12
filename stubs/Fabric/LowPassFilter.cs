// Stand-in for Fabric's LowPassFilter (Fabric audio middleware DSP component): keeps its cutoff frequency.
using UnityEngine;

namespace Fabric
{
    public class LowPassFilter : MonoBehaviour
    {
        public float CutoffFrequency = 22000f;

        // "CutoffFrequency" sets the cutoff at once; the fade time and curve are ignored.
        public void SetParameterValue(string i_Name, float i_Value, float i_Time, float i_Curve)
        {
            if (i_Name == "CutoffFrequency")
            {
                CutoffFrequency = i_Value;
            }
        }
    }
}
