/*
 * Draws fog of war as one texture stretched over the map on a plane just above the terrain.
 * Initialize sizes the texture from the block grid (halved on low quality) and does a full
 * Refresh. Each Update then has the FogOfWarManager update and colour only the block of cells
 * around the camera's view target, copies that block into a full-size colour array and uploads the
 * texture.
 */
using UnityEngine;

namespace FogOfWarSpace
{
    /// <summary>
    /// 战争迷雾的显示: 一张覆盖地图的贴图, 每帧只更新镜头附近的一块迷雾格
    /// </summary>
    public class FogOfWarDisplay : MonoBehaviour
    {
        private DOTACamera MainCamera;
        private FogOfWarManager Manager;
        private Texture2D FogTexture;
        private GameObject FogPlane;
        /// <summary>
        /// Row-major copy of the whole texture: cell (x, z) is at index z * Width + x.
        /// </summary>
        private Color[] TextureColors = new Color[0];   //整张贴图的颜色

        private int Width;              //迷雾格列数
        private int Height;             //迷雾格行数
        private int CellScale = 1;      //迷雾格对应的地图格数 (低质量为2)
        private float ViewRadius = 150f;//需要更新的范围 (世界单位)

        private const float PlaneHeightOffset = 2f;

        public void Initialize(DOTACamera ThisCamera, FogOfWarManager ThisManager, int TerrainHeight)
        {
            MainCamera = ThisCamera;
            Manager = ThisManager;
            CellScale = FogOfWarManager.FogQualityLevel == FogOfWarManager.TFogQualityLevel.Low ? 2 : 1;
            Width = BlockManager.CellWidth / CellScale;
            Height = BlockManager.CellHeight / CellScale;

            FogTexture = new Texture2D(Width, Height);
            TextureColors = new Color[Width * Height];

            // Reuses a child named FogPlane when one exists. A newly created GameObject has no
            // Renderer, so the texture is bound below only when the existing plane has one.
            FogPlane = transform.Find("FogPlane") != null ? transform.Find("FogPlane").gameObject : new GameObject("FogPlane");
            FogPlane.transform.parent = transform;
            FogPlane.transform.position = new Vector3(BlockManager.WorldWidth * 0.5f, TerrainHeight + PlaneHeightOffset, BlockManager.WorldHeight * 0.5f);
            FogPlane.transform.localScale = new Vector3(BlockManager.WorldWidth, 1f, BlockManager.WorldHeight);
            Renderer PlaneRenderer = FogPlane.GetComponent<Renderer>();
            if (PlaneRenderer != null && PlaneRenderer.material != null)
            {
                PlaneRenderer.material.mainTexture = FogTexture;
            }

            if (MainCamera != null)
            {
                ViewDistanceChanged(MainCamera.viewDistance);
            }
            Refresh();
        }

        /// <summary>全部迷雾格重新上传到贴图</summary>
        public void Refresh()
        {
            if (Manager == null || FogTexture == null)
            {
                return;
            }
            Manager.UpdateColorBuffer();
            System.Array.Copy(Manager.ColorBuffer, TextureColors, Mathf.Min(TextureColors.Length, Manager.ColorBuffer.Length));
            FogTexture.SetPixels(TextureColors);
            FogTexture.Apply();
        }

        /// <summary>镜头距离改变时 改变更新范围</summary>
        public void ViewDistanceChanged(float NowViewDistance)
        {
            // A distance of 100 gives a radius of 150, the starting value.
            ViewRadius = NowViewDistance * 1.5f;
        }

        void Update()
        {
            if (Manager == null || MainCamera == null || FogTexture == null || !Manager.Actived)
            {
                return;
            }
            int RadiusCells = Mathf.CeilToInt(BlockManager.WorldToCell(ViewRadius) / (float)CellScale);
            int CenterX = BlockManager.WorldToCell(MainCamera.viewTarget.x) / CellScale;
            int CenterZ = BlockManager.WorldToCell(MainCamera.viewTarget.z) / CellScale;
            // Example: CenterX 5, RadiusCells 15 and Width 100 give StartX 0 and BlockWidth 20 - 0
            // = 20, so a block near the edge is cut at the map border.
            int StartX = Mathf.Clamp(CenterX - RadiusCells, 0, Width - 1);
            int StartZ = Mathf.Clamp(CenterZ - RadiusCells, 0, Height - 1);
            int BlockWidth = Mathf.Clamp(CenterX + RadiusCells, 0, Width) - StartX;
            int BlockHeight = Mathf.Clamp(CenterZ + RadiusCells, 0, Height) - StartZ;
            if (BlockWidth <= 0 || BlockHeight <= 0)
            {
                return;
            }

            // Both calls take the same block, and ColorBuffer is read only after the second one
            // has filled it.
            Manager.UpdateData(StartX, StartZ, BlockWidth, BlockHeight, ViewRadius, Time.deltaTime);
            Manager.UpdateColorBuffer(StartX, StartZ, BlockWidth, BlockHeight, Time.frameCount, Time.deltaTime);

            //ColorBuffer中按行存放了这一块的颜色
            for (int z = 0; z < BlockHeight; z++)
            {
                // Row z of the block starts at z * BlockWidth in ColorBuffer and lands at row
                // StartZ + z, column StartX, of the texture array.
                System.Array.Copy(Manager.ColorBuffer, z * BlockWidth, TextureColors, (StartZ + z) * Width + StartX, BlockWidth);
            }
            // Cells outside the block keep their colours from earlier frames or from the last
            // Refresh.
            FogTexture.SetPixels(TextureColors);
            FogTexture.Apply();
        }
    }
}
