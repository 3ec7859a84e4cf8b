/*
 * Holds three public int settings as plain data, with no behaviour.
 */
using UnityEngine;

namespace CustomQualitySetup
{
    public class CustomQualitySetting
    {
        public int ram;
        public int qualityLevel;
        public int overrideMasterTextureLevel;
    }
}
