/*
 * Runs a sliding-block lock. An occupancy grid records which cells hold a block, and each
 * LockKlotskiDragItem forwards its drag events here. The lock turns those drags into whole-cell
 * moves along one axis. DragBegin must come first in every drag, since it caches the dragged
 * RectTransform, its start position and the allowed range that DragMove clamps to and DragEnd
 * snaps within. DragEnd writes the new cells back to the grid and then checks whether the target
 * block sits on the target cell.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class LockKlotskiBase : LockBase
{
    //面板尺寸
    public int m_SizeX;
    public int m_SizeY;
    //格子大小
    public float m_GridSize;
    //目标物体
    public LockKlotskiDragItem m_TargetItem;
    //目标位置
    public int m_TargetX;
    public int m_TargetY;

    //所有物体（在重叠情况下，应该尺寸小的在大的上方，层级高的 > 层级低的）
    private LockKlotskiDragItem[] m_AllItems;
    //检查面板
    private int[,] m_CheckBoard;

    /// <summary>
    /// Drag state shared by DragBegin, DragMove and DragEnd, so it holds one dragged block at a
    /// time and is overwritten at the start of each drag.
    /// </summary>
    private RectTransform trans;
    private Vector2 startPos;
    /// <summary>
    /// Bounds in anchored units for the current drag: X is used for m_MoveType 0 and Y for
    /// m_MoveType 1.
    /// </summary>
    private float minX;
    private float maxX;
    private float minY;
    private float maxY;

    /// <summary>
    /// Builds the grid from the triggers. Only the first entry of itemName is used, and an empty
    /// array leaves m_BagItemName as it was.
    /// </summary>
    public override void Init(params string[] itemName)
    {
        if (itemName.Length > 0)
        {
            m_BagItemName = itemName[0];
        }
        //记录xy占用情况
        m_CheckBoard = new int[m_SizeX, m_SizeY];
        // A cell value of 1 means occupied and 0 means free. Every block cell must lie inside the
        // m_SizeX by m_SizeY grid, or the indexing below throws.
        m_AllItems = new LockKlotskiDragItem[m_Triggers.Length];

        //记录初始化各自的xy
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_AllItems[i] = m_Triggers[i].GetComponent<LockKlotskiDragItem>();
            m_AllItems[i].Init(this);

            // Marks the block's origin cell, then the extra cells to its right along the row for
            // m_SizeX and below it in the column for m_SizeY.
            m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY] = 1;


            for (int j = 1; j < m_AllItems[i].m_SizeX; j++)
            {
                m_CheckBoard[m_AllItems[i].m_PosX + j, m_AllItems[i].m_PosY] = 1;
            }
            for (int j = 1; j < m_AllItems[i].m_SizeY; j++)
            {
                m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY + j] = 1;
            }
        }
    }
    //目标物体到达目标位置，则打开
    public void ChargeOpen()
    {
        if (m_TargetItem.m_PosX == m_TargetX && m_TargetItem.m_PosY == m_TargetY)
        {
            LockOpen();
        }
    }
    //被拖动
    public void DragBegin(LockKlotskiDragItem Item)
    {
        trans = Item.GetComponent<RectTransform>();
        startPos = trans.anchoredPosition;

        // m_MoveType 0 slides along the row and 1 along the column. Any other value leaves the
        // bounds from the previous drag, and DragMove and DragEnd then do not move the block.
        if (Item.m_MoveType == 0)
        {
            //x轴left
            int tempX = Item.m_PosX;
            // Counts free cells to the left of the block until the first occupied cell or the
            // edge. For example, PosX 2 with cell 1 free and cell 0 taken gives tempX 1.
            for (int i = Item.m_PosX - 1; i >= 0; i--)
            {
                if (m_CheckBoard[i, Item.m_PosY] == 1)
                {
                    break;
                }
                else
                {
                    tempX--;
                }
            }
            int tempTopX = Item.m_PosX;
            // Counts free cells past the block's right edge, so tempTopX ends at PosX plus that
            // count.
            for (int i = Item.m_PosX + Item.m_SizeX; i < m_CheckBoard.GetLength(0); i++)
            {
                if (m_CheckBoard[i, Item.m_PosY] == 1)
                {
                    break;
                }
                else
                {
                    tempTopX++;
                }
            }
            // Converts free cells to anchored units. With grid 100, one free cell on the left and
            // two on the right, the block may travel from x−100 to x+200.
            minX = trans.anchoredPosition.x - (Item.m_PosX - tempX) * m_GridSize;
            maxX = trans.anchoredPosition.x + (tempTopX - Item.m_PosX) * m_GridSize;
        }
        else if (Item.m_MoveType == 1)
        {
            // Counts free cells above the block up to row 0, then free cells past its bottom edge.
            int tempBottomY = Item.m_PosY;
            //y轴top
            for (int i = Item.m_PosY - 1; i >= 0; i--)
            {
                if (m_CheckBoard[Item.m_PosX, i] == 1)
                {
                    break;
                }
                else
                {
                    tempBottomY--;
                }
            }
            int tempTopY = Item.m_PosY;
            for (int i = Item.m_PosY + Item.m_SizeY; i < m_CheckBoard.GetLength(1); i++)
            {
                if (m_CheckBoard[Item.m_PosX, i] == 1)
                {
                    break;
                }
                else
                {
                    tempTopY++;
                }
            }
            // Grid Y index grows downward while anchored y grows upward. So free cells below the
            // block lower minY, and free cells above it raise maxY.
            minY = trans.anchoredPosition.y - (tempTopY - Item.m_PosY) * m_GridSize;
            maxY = trans.anchoredPosition.y + (Item.m_PosY - tempBottomY) * m_GridSize;
        }
        else
        {
        }
    }
    public void DragMove(LockKlotskiDragItem Item, Vector2 Delta)
    {
        //限制拖动范围
        if (Item.m_MoveType == 0)
        {
            // The pointer delta is added to the current position and clamped, so during the drag
            // the block cannot pass an occupied cell or the board edge.
            trans.anchoredPosition = new Vector2(Mathf.Clamp(trans.anchoredPosition.x + Delta.x, minX, maxX), trans.anchoredPosition.y);
        }
        else if (Item.m_MoveType == 1)
        {
            trans.anchoredPosition = new Vector2(trans.anchoredPosition.x, Mathf.Clamp(trans.anchoredPosition.y + Delta.y, minY, maxY));
        }
        else
        {
        }
    }
    public void DragEnd(LockKlotskiDragItem Item)
    {
        if (Item.m_MoveType == 0)
        {
            //改变格子，x+ or x-
            float posFinishX = trans.anchoredPosition.x - startPos.x;
            //拖拽区域太小了
            if (Mathf.Abs(posFinishX) < 10f)
            {
                // Offsets under 10 units snap back and return without touching the grid or
                // checking for success.
                trans.anchoredPosition = startPos;
                return;
            }
            int gridX;
            // Rounds away from the start, so any move past the threshold advances at least one
            // cell, capped by the free cells found in DragBegin. With grid 100, +30 gives
            // ceil(0.3)=1 cell and −150 gives floor(−1.5)=−2 cells.
            if (posFinishX > 0)
            {
                gridX = Mathf.Min(Mathf.CeilToInt(posFinishX / m_GridSize), Mathf.RoundToInt((maxX - startPos.x) / m_GridSize));
            }
            else
            {
                gridX = Mathf.Max(Mathf.FloorToInt(posFinishX / m_GridSize), Mathf.RoundToInt((minX - startPos.x) / m_GridSize));
            }
            //修改格子信息
            startPos.x += gridX * m_GridSize;
            // Snaps the block to the whole-cell position; the grid is then updated to match.
            trans.anchoredPosition = startPos;
            // Old cells are cleared before the new ones are set, so cells shared by the old and
            // new spans stay marked. Setting first and clearing second would leave those shared
            // cells free.
            for (int i = 0; i < Item.m_SizeX; i++)
            {
                m_CheckBoard[Item.m_PosX + i, Item.m_PosY] = 0;
            }
            Item.m_PosX += gridX;
            for (int i = 0; i < Item.m_SizeX; i++)
            {
                m_CheckBoard[Item.m_PosX + i, Item.m_PosY] = 1;
            }
        }
        else if (Item.m_MoveType == 1)
        {
            float posFinishY = trans.anchoredPosition.y - startPos.y;
            //拖拽区域太小了
            if (Mathf.Abs(posFinishY) < 10f)
            {
                trans.anchoredPosition = startPos;
                return;
            }
            int gridY;
            if (posFinishY > 0)
            {
                gridY = Mathf.Min(Mathf.CeilToInt(posFinishY / m_GridSize), Mathf.RoundToInt((maxY - startPos.y) / m_GridSize));
            }
            else
            {
                gridY = Mathf.Max(Mathf.FloorToInt(posFinishY / m_GridSize), Mathf.RoundToInt((minY - startPos.y) / m_GridSize));
            }
            //修改格子信息
            startPos.y += gridY * m_GridSize;
            trans.anchoredPosition = startPos;
            for (int i = 0; i < Item.m_SizeY; i++)
            {
                m_CheckBoard[Item.m_PosX, Item.m_PosY + i] = 0;
            }
            // A positive gridY means the block moved up on screen, which is a lower row index,
            // hence the subtraction.
            Item.m_PosY -= gridY;
            for (int i = 0; i < Item.m_SizeY; i++)
            {
                m_CheckBoard[Item.m_PosX, Item.m_PosY + i] = 1;
            }
        }
        else
        {
        }

        // Runs after every accepted move, so the lock opens as soon as the target block lands on
        // the target cell.
        ChargeOpen();
    }
}
