/*
 * Declares the resource kind enum and AssetFile, a record that pairs an asset name and kind with a
 * keep flag, a list of resource names and a finish callback.
 */
using System;
using System.Collections.Generic;

using Game;
using GameEngine;
using ResourceSpace;
using UnityEngine;
using BeldeTo;

namespace GameEngine
{
    /// <summary>
    /// 资源种类
    /// </summary>
    public enum ResourceType
    {
        RT_Unknow,
        RT_Prefab,
        RT_SceneObject,
        RT_Texture,
        RT_Audio,
        RT_AudioPacked,
        /// <summary>
        /// The explicit 6 and 7 equal the values the implicit sequence from RT_Unknow at 0 would
        /// give.
        /// </summary>
        RT_HighTerrain = 6,
        RT_LowTerrain = 7,
    }
}

namespace ResourceSpace
{
    public struct AssetFile
    {
        public string AssetName;
        public GameEngine.ResourceType Type;
        public bool Keeping;
        public List<string> ResourcesNames;
        public NormalEvent AssetLoadFinish;
    }
}
