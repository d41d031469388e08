using System;

namespace PRIRORA.PriroraCommon.Platform
{
    /// <summary>
    /// Parts of the common start-up that an application turns off.
    /// </summary>
    [Flags]
    public enum PriroraCommonInitFlags
    {
        None = 0,
        DontAddWpfSpecificInitSections = 1,
        DontForceWpfToUseSoftwareRendering = 2,
        DontCreateMainWindow = 4,
        DontInitSingletons = 8,
        DontStartApplicationClient = 16,
        DontForceFonts = 32
    }
}
