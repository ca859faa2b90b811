using UnityEngine;

using System;

// Each cell is 32 bit
// bits 0 - 23: tile index
// bit: 24: x flip
// bit: 25: y flip
// bit: 26: 90 degree rot flip
// bits 27 - 31: unused

[Flags]
public enum tk2dTileFlags {
    None = 0,
    /// <summary>
    /// Flags occupy bits 24 to 26 above the 24-bit tile index, so they can be OR-ed into a cell
    /// value without touching the index.
    /// </summary>
    FlipX = 1 << 24,
    FlipY = 1 << 25,
    Rot90 = 1 << 26 // this works outside of flipx/y as a combination
}

namespace tk2dRuntime
{
    public interface ISpriteCollectionForceBuild
    {
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
        void ForceBuild();
    }
}
