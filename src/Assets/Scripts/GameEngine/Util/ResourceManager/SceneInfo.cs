/*
 * Parses CSV text into a SceneData. The first row holds the lighting settings and each later row
 * one placed object, with the first two object rows taken as the high and low terrain and the rest
 * kept in ObjectList.
 */
using GameEngine;
using UnityEngine;
using System.Collections.Generic;

namespace SceneInfo
{
    /// <summary>
    /// One placed object: name, static flag, position, rotation and scale vectors, plus its
    /// lightmap index and tiling-offset.
    /// </summary>
    public class SceneObject
    {
        public string Name;
        public bool IsStatic;
        public Vector3 Position;
        public Vector3 Rotation;
        public Vector3 Scale;
        public int LightMapIndex;
        public Vector4 lightmapTilingOffset;
    }

    public class SceneData
    {
        public Color LightColor;
        public float LightIntensity;
        public Color ambientLight;
        public byte LightMapMode;
        public int LightMapCount;

        public SceneObject HighTerrain;
        public SceneObject LowTerrain;

        public List<SceneObject> ObjectList;

        /// <summary>
        /// ObjectList is created here so a scene with no object rows still has an empty list.
        /// </summary>
        public SceneData()
        {
            ObjectList = new List<SceneObject>();
        }
    }

    public static class SceneIO
    {
        public static SceneData LoadFromString(string Text)
        {
            // The header row needs at least 11 fields; a short or malformed header throws out of
            // this method because it is parsed outside the try.
            string[][] CSVText = CSVUtil.SplitCSV(Text);

            SceneData NewSceneData = new SceneData();

            int i = 0;

            // Header order: light RGBA, light intensity, ambient RGBA, lightmap mode, lightmap
            // count.
            NewSceneData.LightColor.r = float.Parse(CSVText[0][i++]);
            NewSceneData.LightColor.g = float.Parse(CSVText[0][i++]);
            NewSceneData.LightColor.b = float.Parse(CSVText[0][i++]);
            NewSceneData.LightColor.a = float.Parse(CSVText[0][i++]);
            NewSceneData.LightIntensity = float.Parse(CSVText[0][i++]);
            NewSceneData.ambientLight.r = float.Parse(CSVText[0][i++]);
            NewSceneData.ambientLight.g = float.Parse(CSVText[0][i++]);
            NewSceneData.ambientLight.b = float.Parse(CSVText[0][i++]);
            NewSceneData.ambientLight.a = float.Parse(CSVText[0][i++]);
            NewSceneData.LightMapMode = byte.Parse(CSVText[0][i++]);
            NewSceneData.LightMapCount = int.Parse(CSVText[0][i++]);


            // Each object row needs 17 fields: name, static flag, position xyz, rotation xyz,
            // scale xyz, lightmap index, tiling-offset xyzw.
            for (int a = 1; a < CSVText.Length; a++)
            {
                i = 0;
                try
                {
                    SceneObject ThisSceneObject = new SceneObject();
                    ThisSceneObject.Name = CSVText[a][i++];
                    ThisSceneObject.IsStatic = bool.Parse(CSVText[a][i++]);
                    ThisSceneObject.Position.x = float.Parse(CSVText[a][i++]);
                    ThisSceneObject.Position.y = float.Parse(CSVText[a][i++]);
                    ThisSceneObject.Position.z = float.Parse(CSVText[a][i++]);
                    ThisSceneObject.Rotation.x = float.Parse(CSVText[a][i++]);
                    ThisSceneObject.Rotation.y = float.Parse(CSVText[a][i++]);
                    ThisSceneObject.Rotation.z = float.Parse(CSVText[a][i++]);
                    ThisSceneObject.Scale.x = float.Parse(CSVText[a][i++]);
                    ThisSceneObject.Scale.y = float.Parse(CSVText[a][i++]);
                    ThisSceneObject.Scale.z = float.Parse(CSVText[a][i++]);

                    ThisSceneObject.LightMapIndex = int.Parse(CSVText[a][i++]);
                    ThisSceneObject.lightmapTilingOffset.x = float.Parse(CSVText[a][i++]);
                    ThisSceneObject.lightmapTilingOffset.y = float.Parse(CSVText[a][i++]);
                    ThisSceneObject.lightmapTilingOffset.z = float.Parse(CSVText[a][i++]);
                    ThisSceneObject.lightmapTilingOffset.w = float.Parse(CSVText[a][i++]);

                    // Slots are chosen by row number, not by success count, so if row 1 fails
                    // HighTerrain stays null while row 2 still fills LowTerrain.
                    if (a == 1)
                    {
                        NewSceneData.HighTerrain = ThisSceneObject;
                    }
                    else if (a == 2)
                    {
                        NewSceneData.LowTerrain = ThisSceneObject;
                    }
                    else
                    {
                        NewSceneData.ObjectList.Add(ThisSceneObject);
                    }
                }
                catch
                {
                    // A bad row is logged with its row index and skipped, and parsing continues
                    // with the next row.
                    Debug.LogError("Load SceneObject Error! at" + a.ToString());
                }
            }
            return NewSceneData;
        }
    }
}
