/*
 * Produces a clockwise spiral visiting order over a row-by-column grid, one cell index per
 * GetNextStep call. The constructor labels every visited cell with a ring number, with the
 * outermost ring highest and the innermost ring 1. It also records each ring's cell count and the
 * outer and inner ring bounds, and ClearData then places the walker at (0,0) heading right. Each
 * step moves forward, turning clockwise whenever the next cell is off the grid, already cached for
 * the current ring, or in another ring while the current ring is unfinished. Visited cells are
 * cached per ring, and a full cache moves the walk to the adjacent ring. When the step count
 * reaches the cell total, the pass flips between outside-in and inside-out with cleared caches.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// 绘制一个N*M的矩阵数据,按顺时针绘制对应矩阵的每个格子.
/// 需要先在外层的一圈进行绘制.
/// 再到里层,每一圈进行绘制.最后绘制中心点.
/// 缓存的时候需要以圈为一个缓存单位缓存.
/// 当绘制数量等于该圈的数量时进入下一圈
/// </summary>
public class DrawGridData
{
    /// <summary>
    /// 方向
    /// </summary>
    enum MoveDirection
    {
        Up,
        Down,
        Left,
        Right,
    }
    /// <summary>
    ///  从外向内模式还是从内向外模式
    /// </summary>
    enum TurnType
    {
        OutToIn,
        InToOut,
    }
    /// <summary>
    /// 点的结构体保存当前位置信息
    /// </summary>
    struct Point
    {
        int _x;
        int _y;
        private int m_RoundIndex;

        /// <summary>
        /// RoundIndex starts at 0; SetPointRound later overwrites it with the cell's ring number.
        /// </summary>
        public Point(int x, int y)
        {
            _x = x;
            _y = y;
            m_RoundIndex = 0;
        }

        public int x
        {
            get { return _x; }
            set { _x = value; }
        }

        public int y
        {
            get { return _y; }
            set { _y = value; }
        }

        /// <summary>
        /// 在第几圈
        /// </summary>
        public int RoundIndex
        {
            get { return m_RoundIndex; }
            set { m_RoundIndex = value; }
        }

        /// <summary>
        /// Returns a new point at (0,0) with RoundIndex 0; ClearData uses it as the walk's start
        /// cell.
        /// </summary>
        public static Point zero
        {
            get
            {
                return new Point(0, 0);
            }
        }

        public override string ToString()
        {
            return string.Format("X: {0},Y: {1}", x, y);
        }
    }

    /// <summary>
    /// 对应的N*M矩阵
    /// </summary>
    Point[,] m_Point;

    /// <summary>
    /// 当前步数
    /// </summary>
    int m_Step = 1;

    /// <summary>
    /// 当前的点
    /// </summary>
    Point m_CurPoint = Point.zero;

    /// <summary>
    /// 行
    /// </summary>
    int m_Row;
    /// <summary>
    /// 列
    /// </summary>
    int m_Column;

    /// <summary>
    /// 当前第几圈
    /// </summary>
    int m_CurRound;
    /// <summary>
    /// 最大圈数
    /// </summary>
    int m_GridRound;

    /// <summary>
    /// 开始的方向
    /// </summary>
    MoveDirection m_MoveDir = MoveDirection.Right;

    /// <summary>
    /// 绘制方式
    /// </summary>
    TurnType m_TurnType;

    /// <summary>
    /// 内圈的边界
    /// </summary>
    GridEdge m_InnerEdge = new GridEdge();
    /// <summary>
    /// 外圈边界
    /// </summary>
    GridEdge m_OuterEdge = new GridEdge();

    /// <summary>
    /// 边界结构体
    /// </summary>
    struct GridEdge
    {
        /// <summary>
        /// xMin/xMax hold column bounds (left, right) and yMin/yMax hold row bounds (top, bottom),
        /// the reverse of Point, where x is the row.
        /// </summary>
        public int xMin;
        public int xMax;
        public int yMin;
        public int yMax;
    }

    /// <summary>
    /// 标记每一圈的数量
    /// </summary>
    Dictionary<int, int> m_RoundCountDic = new Dictionary<int, int>();
    /// <summary>
    /// 缓存了绘制的数据
    ///字典的第一层记录为为第几圈
    ///第二层本圈的每一个点的数据
    /// </summary>
    Dictionary<int, Dictionary<int, Point>> m_CachePointDic = new Dictionary<int, Dictionary<int, Point>>();

    /// <summary>
    /// Only a 1x1 grid is rejected. Row is the first array index (Point.x) and column the second
    /// (Point.y). Ring data must exist before ClearData, which caches the start cell under the
    /// outermost ring.
    /// </summary>
    public DrawGridData(int row, int column)
    {
        if (row == 1 && column == 1)
        {
            throw new Exception("Grid must large than (1,1)");
        }
        m_Row = row;
        m_Column = column;
        m_Point = new Point[row, column];

        for (int i = 0; i < m_Row; i++)
        {
            for (int j = 0; j < m_Column; j++)
            {
                m_Point[i, j] = new Point(i, j);
            }
        }
        SetPointRound();

        ClearData();
    }

    /// <summary>
    /// 初始化缓存的字典
    /// </summary>
    private void InitCacheDic()
    {
        // Keys run 1..m_GridRound, matching the RoundIndex values SetPointRound assigns; every
        // lookup by m_CurRound needs its key to exist.
        for (int i = 1; i <= m_GridRound; i++)
        {
            m_CachePointDic.Add(i, new Dictionary<int, Point>());
        }
    }

    /// <summary>
    /// 给每个点和边界赋那圈的给值
    /// </summary>
    private void SetPointRound()
    {
        // Example: a 5x5 grid gives 3 rings, numbered 3 (border), 2 and 1 (the center cell).
        m_GridRound = GetRound(m_Row, m_Column);
        m_CurRound = m_GridRound;
        int _gridRound = m_GridRound;
        InitCacheDic();

        // Each loop pass labels one ring and then shrinks the bounds by one on every side.
        int left = 0, right = m_Column - 1, top = 0, bottom = m_Row - 1;
        while (left <= right && top <= bottom && _gridRound > 0)
        {
            for (int c = left; c <= right; c++)
            {
                // Assigning through the array element updates the stored struct in place. When top
                // equals bottom, both lines label the same single row.
                m_Point[top, c].RoundIndex = _gridRound;
                m_Point[bottom, c].RoundIndex = _gridRound;
            }

            // Side columns exist only when at least one row lies between top and bottom.
            if (bottom > top + 1)
            {
                for (int r = top + 1; r < bottom; r++)
                {
                    m_Point[r, left].RoundIndex = _gridRound;
                    m_Point[r, right].RoundIndex = _gridRound;
                }
            }

            // The first pass is the outermost ring and the pass labelled 1 the innermost. With a
            // single ring the first branch wins, so m_InnerEdge is not set here.
            if (m_GridRound == _gridRound)
            {
                m_OuterEdge.xMin = left;
                m_OuterEdge.xMax = right;
                m_OuterEdge.yMin = top;
                m_OuterEdge.yMax = bottom;
            }
            else if (_gridRound == 1)
            {
                m_InnerEdge.xMin = left;
                m_InnerEdge.xMax = right;
                m_InnerEdge.yMin = top;
                m_InnerEdge.yMax = bottom;
            }

            // Counts this ring by scanning the whole grid; a 5x5 grid yields 16, 8 and 1 for rings
            // 3, 2 and 1. MoveToNext compares each ring's cache size with this count to detect a
            // finished ring.
            int count = 0;
            for (int i = 0; i < m_Row; i++)
            {
                for (int j = 0; j < m_Column; j++)
                {
                    if (_gridRound == m_Point[i, j].RoundIndex)
                    { 
                        count ++;
                    }
                }
            }

            m_RoundCountDic.Add(_gridRound, count);
             left++; right--; top++; bottom--;
             _gridRound--;
        }
    }

    /// <summary>
    /// 缓存绘制过的点到字典里
    /// </summary>
    private void AddCachePoint(int round, Point p, Dictionary<int, Dictionary<int, Point>> dic)
    {
        // Throws if round has no dictionary. An already cached point is ignored, so the count
        // cannot exceed the ring's cells.
        Dictionary<int, Point> hashSet = dic[round];
        int key = GetPointKey(p);
        if (!hashSet.ContainsKey(key))
        {
            hashSet.Add(key,p);
        }
    }

    /// <summary>
    /// 得到圈数
    /// </summary>
    private int GetRound(int width, int height)
    {
        // A grid with 2 or fewer rows or columns is one ring. Otherwise each pass peels a border
        // off both sizes: 4x6 → 2x4 → 0x2 gives 2 rings, and 5x5 → 3x3 → 1x1 → -1x-1 gives 3.
        int round = 0;
        if (width <= 2 || height <= 2)
        {
            round = 1;
        }
        else
        {
            while (width > 0 && height > 0)
            {
                width = width - 2;
                height = height - 2;
                round ++;
            }
        }
        return round;
    }

    /// <summary>
    /// 清除上一轮的信息
    /// </summary>
    public void ClearData()
    {
        // Restores the start state: empty caches, cell (0,0), heading right, outside-in. The start
        // cell already counts as step 1 and is cached in the outermost ring, so the first
        // GetNextStep returns the cell after (0,0).
        ClearDrawRecord();
        m_CurPoint = Point.zero;
        m_MoveDir = MoveDirection.Right;
        m_TurnType = TurnType.OutToIn;
        m_Step = 1;
        m_CurRound = m_GridRound;
        AddCachePoint(m_CurRound, m_CurPoint, m_CachePointDic);
    }

    /// <summary>
    /// 从外向内切换为从内向外,或者从内向外切换为从外向内.
    /// </summary>
    private void ResetRound()
    {
        // Runs once every cell of the pass has been stepped on. It restarts at the outermost ring
        // for outside-in or at ring 1 for inside-out, and empties all caches. The walker keeps its
        // position and heading.
        m_Step = 0;
        if (m_TurnType == TurnType.InToOut)
        {
            m_TurnType = TurnType.OutToIn;
            m_CurRound = m_GridRound;
        }
        else
        {
            m_TurnType = TurnType.InToOut;
            m_CurRound = 1;
        }
        ClearDrawRecord();
    }

    /// <summary>
    /// 清理绘制记录
    /// </summary>
    private void ClearDrawRecord()
    {
        // Dictionaries are rebuilt, not just emptied, so every ring key exists again afterward.
        m_CachePointDic.Clear();
        InitCacheDic();
    }

    /// <summary>
    /// 获取到下一步
    /// </summary>
    public int GetNextStep()
    {
        // Returns the new cell as a row-major index, row * m_Column + column; in a 3x4 grid, cell
        // (2,1) gives 9.
        MoveToNext();
        return m_CurPoint.x * m_Column + m_CurPoint.y;
    }

    /// <summary>
    /// 移动到下一步
    /// </summary>
    private void MoveToNext()
    {
        Point nextPoint = GetNextPoint(m_MoveDir, m_CurPoint);
        bool canMove = CanMoveNext(nextPoint, m_MoveDir);
        if (!canMove)
        {
            // A refused cell turns the heading clockwise, and the move is retried from the same
            // cell.
            m_MoveDir = TurnDirection(m_MoveDir);
            MoveToNext();
        }
        else
        {
            // m_Step counts moves over the whole pass, not per ring, so it reaches m_Row *
            // m_Column only when the pass is complete.
            m_Step++;
            m_CurPoint = nextPoint;
            AddCachePoint(m_CurRound, m_CurPoint, m_CachePointDic);
            if (m_Step == m_Row * m_Column)
            {
                ResetRound();
                // The end cell may now be counted as the first step of the new pass.
                m_Step = 0;
                if (m_GridRound > 1)
                {
                    int round = GetPointRound(m_CurPoint.x, m_CurPoint.y);
                    // Applies when the pass ended on ring 1 and the ring now current holds one
                    // cell. For a 3x3 grid the pass ends on center (1,1), which is cached as ring
                    // 1 of the new pass; the walk moves to ring 2 with m_Step 1.
                    if (round == 1 && m_RoundCountDic[m_CurRound] == 1)
                    {
                        AddCachePoint(m_CurRound, m_CurPoint, m_CachePointDic);
                        m_CurRound++;
                        m_Step++;
                    }
                }
                else
                {
                    // With a single ring the end cell is reused as step 1 of the new pass.
                    AddCachePoint(m_CurRound, m_CurPoint, m_CachePointDic);
                    m_Step++;
                }
            }
            else
            {
                if (m_Step == 1)
                {
                    // m_Step is 1 here only on the first move of a pass whose end cell was not
                    // carried over, since ClearData starts at 1 and the first move reaches 2.
                    StartNewRound(m_CurPoint);
                }
            }
            // A full cache finishes the ring, so the current ring number drops (outside-in) or
            // rises (inside-out). The next move then has to enter that ring.
            if (m_CachePointDic[m_CurRound].Count == m_RoundCountDic[m_CurRound])
            {
                if (m_TurnType == TurnType.InToOut)
                {
                    m_CurRound ++;
                }
                else
                {
                    m_CurRound--;
                }
            }
        }
    }

    /// <summary>
    /// 判断下一个点是否可以绘制
    /// </summary>
    private bool CanMoveNext(Point nextPoint, MoveDirection dir)
    {
        // A cell is accepted when it lies on the grid, is not in the current ring's cache, and
        // either belongs to the current ring or the current ring is already complete.
        bool canMove = false;
        if (PointInGrid(nextPoint) && !CheckPointHasDraw(nextPoint))
        {
            if (m_CachePointDic[m_CurRound].Count == m_RoundCountDic[m_CurRound])
            {
                canMove = true;
            }
            else
            {
                int round = GetPointRound(nextPoint.x, nextPoint.y);

                if (m_CurRound == round)
                {
                    canMove = true;
                }
            }
        }
        return canMove;
    }
    /// <summary>
    /// 判断位置是否在矩阵内
    /// </summary>
    private bool PointInGrid(Point p)
    {
        if (p.x >= 0 && p.x < m_Row &&
            p.y >= 0 && p.y < m_Column)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断点是否已经被绘制过
    /// </summary>
    private bool CheckPointHasDraw(Point p)
    {
        bool hasDraw = false;
        // Only the current ring's cache is checked, so cells cached under other rings never count
        // as drawn here.
        if (m_CachePointDic.ContainsKey(m_CurRound) && m_CachePointDic[m_CurRound].ContainsKey(GetPointKey(p)))
        {
            hasDraw = true;
        }
        return hasDraw;
    }
    
    /// <summary>
    /// Runs on the first move of a pass. If that cell is on the outermost ring or ring 1 and is not
    /// a corner, cells on the same edge of that ring are cached, with m_Step rising once per loop
    /// pass. The walker then treats them as drawn. Other rings and corner cells are left alone, and
    /// corners are matched against the outer edge's corner keys.
    /// </summary>
    private void StartNewRound(Point p)
    {
        bool isCorner = false;
        int key00 = GetPointKey(m_OuterEdge.xMin, m_OuterEdge.yMin);
        int key01 = GetPointKey(m_OuterEdge.xMin, m_OuterEdge.yMax);
        int key10 = GetPointKey(m_OuterEdge.xMax, m_OuterEdge.yMin);
        int key11 = GetPointKey(m_OuterEdge.xMax, m_OuterEdge.yMax);
        int curPointKey = GetPointKey(p);
        int round = GetPointRound(p.x,p.y);
        if (round == m_GridRound)
        {
            isCorner = (curPointKey == key00 || curPointKey == key01 || curPointKey == key10 || curPointKey == key11);
            if (!isCorner)
            {
                if (p.x == m_OuterEdge.yMin)
                {
                    // Top row: caches the cells left of p.
                    for (int i = m_OuterEdge.yMin; i < p.y; i++)
                    {
                        AddCachePoint(round, m_Point[m_OuterEdge.yMin, i], m_CachePointDic);
                        m_Step ++;
                    }
                }
                else if (p.x == m_OuterEdge.yMax)
                {
                    // Bottom row: caches from p's column to the right edge.
                    for (int i = p.y; i <= m_OuterEdge.xMax; i++)
                    {
                        AddCachePoint(round, m_Point[m_OuterEdge.yMax, i], m_CachePointDic);
                        m_Step ++;
                    }
                }
                else if (p.y == m_OuterEdge.xMin)
                {
                    // Left column: caches from the bottom row up to the row below p.
                    for (int i = m_OuterEdge.yMax; i > p.x; i--)
                    {
                        AddCachePoint(round, m_Point[i, m_OuterEdge.xMin], m_CachePointDic);
                        m_Step ++;
                    }
                }
                else if (p.y == m_OuterEdge.xMax)
                {
                    // Right column: caches from p's row down to the bottom row. In a 3x3 grid, a
                    // pass starting at (1,2) caches (1,2) and (2,2), and m_Step goes from 1 to 3.
                    for (int i = p.x; i <= m_OuterEdge.yMax; i++)
                    {
                        AddCachePoint(round, m_Point[i, m_OuterEdge.xMax], m_CachePointDic);
                        m_Step ++;
                    }
                }
            }
        }
        else if (round == 1)
        {
            // Ring 1's shape chooses the edges handled: wider than tall uses its top and bottom
            // rows, otherwise its left and right columns.
            int width = m_InnerEdge.xMax - m_InnerEdge.xMin;
            int height = m_InnerEdge.yMax - m_InnerEdge.yMin;
            if (width > height)
            {
                isCorner = (curPointKey == key00 || curPointKey == key11);
                if (!isCorner)
                {
                    if (p.x == m_InnerEdge.yMin)
                    {
                        // Caches the cells between the ring's left column and p, both excluded.
                        for (int i = m_InnerEdge.xMin + 1; i < p.y; i++)
                        {
                            AddCachePoint(round, m_Point[p.x, i], m_CachePointDic);
                            m_Step ++;
                        }
                    }
                    else if (p.x == m_InnerEdge.yMax)
                    {
                        // Caches the cells right of p, stopping before the ring's right column.
                        for (int i = p.y + 1; i < m_InnerEdge.xMax; i++)
                        {
                            AddCachePoint(round, m_Point[p.x, i], m_CachePointDic);
                            m_Step ++;
                        }
                    }
                }
            }
            else
            {
                isCorner = (curPointKey == key01 || curPointKey == key10);
                if (!isCorner)
                {
                    if (p.y == m_InnerEdge.xMin)
                    {
                        // Caches from p's row down to the row before the ring's bottom row.
                        for (int i = p.x; i < m_InnerEdge.yMax; i++)
                        {
                            AddCachePoint(round, m_Point[i, p.y], m_CachePointDic);
                            m_Step ++;
                        }
                    }
                    else if (p.y == m_InnerEdge.xMax)
                    {
                        // Caches the rows below the ring's top row and above p.
                        for (int i = m_InnerEdge.yMin + 1; i < p.x; i++)
                        {
                            AddCachePoint(round, m_Point[i, p.y], m_CachePointDic);
                            m_Step ++;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 转换方向
    /// </summary>
    private MoveDirection TurnDirection(MoveDirection moveDir)
    {
        // Clockwise order: Right → Down → Left → Up → Right.
        switch (moveDir)
        {
            case MoveDirection.Right:
                return MoveDirection.Down;
            case MoveDirection.Down:
                return MoveDirection.Left;
            case MoveDirection.Left:
                return MoveDirection.Up;
            case MoveDirection.Up:
                return MoveDirection.Right;
            default:
                return MoveDirection.Right;
        }
    }
    /// <summary>
    /// 下一点
    /// </summary>
    private Point GetNextPoint(MoveDirection moveDir, Point p)
    {
        Point result = p;
        // The heading is read from m_MoveDir. Right and Left change the column (y), Down and Up
        // the row (x). The result copies p, so it carries p's RoundIndex; ring checks use
        // GetPointRound instead.
        if (m_MoveDir == MoveDirection.Right) 
        {
            result.x = p.x;
            result.y = p.y + 1;
        }
        else if(m_MoveDir == MoveDirection.Down)
        {
            result.x = p.x + 1;
            result.y = p.y;
        }
        else if (m_MoveDir == MoveDirection.Left)
        {
            result.x = p.x;
            result.y = p.y - 1;
        }
        else if (m_MoveDir == MoveDirection.Up)
        {
            result.x = p.x - 1;
            result.y = p.y;
        }
        return result;
    }

    /// <summary>
    /// 获取一个位置的ROUND
    /// </summary>
    private int GetPointRound(int x, int y)
    {
        // The ring number comes from the stored grid cell, not from any passed Point.
        return m_Point[x, y].RoundIndex;
    }
    /// <summary>
    /// 根据point对象拿到key
    /// </summary>
    private int GetPointKey(Point p)
    {
        // Row-major key, unique per cell while 0 <= y < m_Column; GetNextStep returns the same
        // value.
        return p.x * m_Column + p.y;
    }
    /// <summary>
    /// 根据XY拿到KEY
    /// </summary>
    private int GetPointKey(int x, int y)
    {
        Point p = new Point(x, y);
        return GetPointKey(p);
    }
}
