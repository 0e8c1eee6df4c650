/*
 * Finds a grid path with A*. GeneratePath seeds an open list with the start cell, then keeps
 * moving the lowest-F node from the open list to the closed list and expanding its neighbours. It
 * stops when the end cell is taken or the open list empties. Both lists are singly linked through
 * S_Node.pNext, and the open one is kept sorted by F. Each node also keeps links to its neighbour
 * nodes, so a cheaper cost found later can be pushed down to them. Walkability comes from the
 * funcIsMoving callback, SetRows must be called first because cell numbers use its row width, and
 * GetPath reads the result back through parent links.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GAStar
{
    #region sub class
    /// <summary>
    /// Search node for one grid cell: nG is the cost from the start, nH the Manhattan distance to
    /// the end and nF their sum. nIndex is the cell number from _Coord2Num, pNext the link in
    /// whichever list holds the node, pParent the back-link GetPath follows, and pChild holds the
    /// first nChildCnt neighbour nodes linked by _SetLinkChild.
    /// </summary>
    public class S_Node
    {
        public int nF;
        public int nG;
        public int nH;
        public int nX;
        public int nY;
        public int nIndex;
        public int nChildCnt;
        public S_Node pNext;
        public S_Node pParent;
        public S_Node[] pChild;
        public S_Node()
        {
            nX = 0;
            nY = 0;
            nIndex = 0;
            nChildCnt = 0;
        }
    }
    /// <summary>
    /// Asked whether the cell at (nX, nY) can be entered; the answer also decides the move cost in
    /// _GetMoveCost.
    /// </summary>
    public delegate bool funcIsMoving(int nX, int nY);
    #endregion

    #region Variables
    //inner variables
    private funcIsMoving m_funcIsMoving;

    /// <summary>
    /// Head of the open list; _Add2Open inserts by ascending nF so _GetBest can take the head as
    /// the cheapest candidate.
    /// </summary>
    private S_Node m_pOpen;
    /// <summary>
    /// Head of the closed list; _GetBest pushes each expanded node onto the front, so the newest
    /// comes first.
    /// </summary>
    private S_Node m_pClose;

    /// <summary>
    /// Worklist for _UpdateParents; it is empty again whenever that method returns.
    /// </summary>
    private Stack<S_Node> m_stackNode = new Stack<S_Node>();

    private Vector2 m_ptStartPos = Vector2.zero;
    private Vector2 m_ptEndPos = Vector2.zero;

    // condition
    private int m_nRows;
    /// <summary>
    /// Cell number of the end point, compared in _Step with each popped node's nIndex to detect
    /// arrival.
    /// </summary>
    private int m_nEndIndex;
    /// <summary>
    /// true gives eight neighbours per cell, false only the four orthogonal ones.
    /// </summary>
    private bool m_IsDiagonal;

    /// <summary>
    /// Node last taken from the open list; after a successful GeneratePath it is the end node that
    /// GetPath walks back from.
    /// </summary>
    private S_Node m_pBest;

    #endregion

    #region for Public
    public GAStar(funcIsMoving funcIsMoving)
    {
        m_funcIsMoving = funcIsMoving;
    }

    public Stack<S_Node> stackNode
    {
        get
        {
            return m_stackNode;
        }
    }

    /// <summary>
    /// Returns true once the end cell is popped and false when the open list runs out first,
    /// clearing m_pBest in that case. Each _Step returns 0 to continue, 1 on arrival and -1 on
    /// failure.
    /// </summary>
    public bool GeneratePath(int nSx, int nSy, int nEx, int nEy)
    {
        _StepInitialize(nSx, nSy, nEx, nEy);

        int nState = 0;
        while (nState == 0)
        {
            nState = _Step();
        }

        if (nState == -1 || m_pBest == null)
        {
            m_pBest = null;

            return false;
        }

        return true;
    }

    public Stack<Vector2> GetPath()
    {
        Stack<Vector2> path = new Stack<Vector2>();

        // Pushes each node from the end back to, but not including, the start, which has no
        // parent, so the stack pops the first step first and the end cell last. Start equal to end
        // gives an empty stack. Call only after GeneratePath returned true, since m_pBest is null
        // otherwise.
        for (S_Node pNode = m_pBest; pNode.pParent != null; pNode = pNode.pParent)
        {
            path.Push(new Vector2(pNode.nX, pNode.nY));
        }

        return path;
    }

    /// <summary>
    /// Drops both list heads and the best node so the previous search's nodes are no longer
    /// referenced here; _StepInitialize calls this before each search.
    /// </summary>
    public void Reset()
    {
        S_Node pTmp = null;
        if (m_pOpen != null)
        {
            while(m_pOpen != null)
            {
                pTmp = m_pOpen.pNext;
                m_pOpen = null;
                m_pOpen = pTmp;
            }
        } 
        if (m_pClose != null)
        {
            while(m_pClose != null)
            {
                pTmp = m_pClose.pNext;
                m_pClose = null;
                m_pClose = pTmp;
            }
        }
        m_pBest = null;
    }
    /// <summary>
    /// nRow is the row width used to number cells, so x must stay within 0..nRow-1 for different
    /// cells to get different numbers.
    /// </summary>
    public void SetRows(int nRow, bool IsDiagonal)
    {
        m_nRows = nRow;
        m_IsDiagonal = IsDiagonal;
    }

    #endregion
    #region for IntraCalssFunction
    private void _StepInitialize(int nSx, int nSy, int nEx, int nEy)
    {
        Reset();

        m_ptStartPos.x = nSx;
        m_ptStartPos.y = nSy;
        m_ptEndPos.x = nEx;
        m_ptEndPos.y = nEy;

        // Computed once per search so _Step compares integers instead of coordinates.
        m_nEndIndex = _Coord2Num(nEx, nEy);

        // Start node has G 0 and a Manhattan H. Example: start (0,0) and end (3,4) give H 7 and F
        // 7, and this node becomes the only open node.
        S_Node pTmp = new S_Node();
        if (pTmp != null)
        {
            pTmp.nX = nSx;
            pTmp.nY = nSy;
            pTmp.nG = 0;
            pTmp.nH = Mathf.Abs(nEx - nSx) + Mathf.Abs(nEy - nSy);
            pTmp.nF = pTmp.nG + pTmp.nH;
            pTmp.nIndex = _Coord2Num(nSx, nSy);
            m_pOpen = pTmp;
        }
    }
    /// <summary>
    /// Runs when a closed node's G drops. Each neighbour reachable more cheaply through it gets the
    /// lower G, a new F and a new parent, and goes on m_stackNode so its own neighbours are tried
    /// in turn. Propagation stops wherever G does not improve. Example: pNode's G falls to 4 and a
    /// walkable child has G 8, so the child becomes 6 and its children are then tried against 6
    /// plus their move cost.
    /// </summary>
    private void _UpdateParents(S_Node pNode)
    {
        int nG = pNode.nG;
        int nChildCnt = pNode.nChildCnt;

        S_Node pChild = null;

        //자식들을 검사하여 G비용을 업데이트 해보고 이후 
        //업데이트 한 자식들의 자식들도 검사
        for (int i = 0; i < nChildCnt; ++i)
        {
            pChild = pNode.pChild[i];
            if (nG + _GetMoveCost(pChild) < pChild.nG)
            {
                pChild.nG = nG + _GetMoveCost(pChild);
                pChild.nF = pChild.nG + pChild.nH;
                pChild.pParent = pNode;
                m_stackNode.Push(pChild);
            }
        }

        S_Node pTmp = null;
        // Last-in order spreads the updates depth first.
        while (0 < m_stackNode.Count)
        {
            pTmp = m_stackNode.Pop();
            nChildCnt = pTmp.nChildCnt;

            for (int i = 0; i < nChildCnt; i++)
            {
                pChild = pTmp.pChild[i];
                if (pTmp.nG + _GetMoveCost(pChild) < pChild.nG)
                {
                    pChild.nG = pTmp.nG + _GetMoveCost(pChild);
                    pChild.nF = pChild.nG + pChild.nH;
                    pChild.pParent = pTmp;
                    m_stackNode.Push(pChild);
                }
            }
        }
    }
    /// <summary>
    /// Expands pNode over directions i 0..7, clockwise from +y: (0,1), (1,1), (1,0), (1,-1),
    /// (0,-1), (-1,-1), (-1,0), (-1,1). A step of 2 keeps i 0, 2, 4 and 6, which are the four
    /// orthogonal moves.
    /// </summary>
    private void _CreateChild(S_Node pNode)
    {
        // One scratch node serves every direction, because _SetLinkChild only reads its
        // coordinates and stores either an existing node or a new copy.
        S_Node pTmp = new S_Node();
        int nInc = m_IsDiagonal ? 1 : 2;
        int nH = 0, nW = 0;

        for (int i = 0; i < 8; i += nInc)
        {
            switch (i)
            {
                case 0:
                    nW = 0;
                    nH = 1;
                    break;
                case 1:
                    nW = 1;
                    nH = 1;
                    break;
                case 2:
                    nW = 1;
                    nH = 0;
                    break;
                case 3:
                    nW = 1;
                    nH = -1;
                    break;
                case 4:
                    nW = 0;
                    nH = -1;
                    break;
                case 5:
                    nW = -1;
                    nH = -1;
                    break;
                case 6:
                    nW = -1;
                    nH = 0;
                    break;
                default:
                    nW = -1;
                    nH = 1;
                    break;
            }

            pTmp.nX = pNode.nX + nW;
            pTmp.nY = pNode.nY + nH;

            // The end cell is linked even when the callback rejects it, so a target on a blocked
            // cell can still be reached.
            if (m_ptEndPos.x != pTmp.nX || m_ptEndPos.y != pTmp.nY)
            {
                if (!m_funcIsMoving(pTmp.nX, pTmp.nY))
                    continue;
            }

            _SetLinkChild(pNode, pTmp);
        }
    }
    /// <summary>
    /// Links the cell in pTmp as a child of pParent with G equal to the parent's G plus
    /// _GetMoveCost. If the cell is already open, a cheaper G re-parents it, and it is unlinked and
    /// re-added so the open list stays ordered by F. If it is already closed, a cheaper G is pushed
    /// to its descendants through _UpdateParents. Otherwise a new open node is created.
    /// </summary>
    private void _SetLinkChild(S_Node pParent, S_Node pTmp)
    {
        int nX = pTmp.nX;
        int nY = pTmp.nY;
        int nIndex = _Coord2Num(nX, nY);
        int nG = pParent.nG + _GetMoveCost(pTmp);

        S_Node pCheckTmp = new S_Node();

        // The array is sized for the neighbour count and made on first use; every branch below
        // adds exactly one entry.
        if (pParent.pChild == null)
            pParent.pChild = new S_Node[m_IsDiagonal ? 8: 4];

        //If there is same node in opend list, => Open list regards as child... check G < open's G
        if ((pCheckTmp = _CheckList(m_pOpen, nIndex)) != null)
        {
            pParent.pChild[pParent.nChildCnt++] = pCheckTmp;
            if (nG < pCheckTmp.nG)
            {
                pCheckTmp.pParent = pParent;
                pCheckTmp.nG = nG;
                pCheckTmp.nF = nG + pCheckTmp.nH;

                // Finds the predecessor of pCheckTmp, or moves the head when pCheckTmp is first,
                // so the node can be removed before _Add2Open reinserts it by its new F.
                S_Node pPrev = m_pOpen;
                if (pPrev == pCheckTmp)
                    m_pOpen = pCheckTmp.pNext;
                else
                {
                    while (pPrev.pNext != pCheckTmp)
                        pPrev = pPrev.pNext;
                    pPrev.pNext = pCheckTmp.pNext;
                }
                // _Add2Open leaves pNext untouched when it appends at the tail, so it is cleared
                // first.
                pCheckTmp.pNext = null;
                _Add2Open(pCheckTmp);
            }
        }
        //If there is same node in closed list, => Close list regards as child... check G < close's G
        else if ((pCheckTmp = _CheckList(m_pClose, nIndex)) != null)
        {
            pParent.pChild[pParent.nChildCnt++] = pCheckTmp;
            if (nG < pCheckTmp.nG)
            {
                pCheckTmp.pParent = pParent;
                pCheckTmp.nG = nG;
                pCheckTmp.nF = nG + pCheckTmp.nH;

                _UpdateParents(pCheckTmp);//전파
            }
        }
        //Add open state.....
        else
        {
            S_Node pLink = new S_Node();
            if (pLink != null)
            {
                pLink.nX = nX;
                pLink.nY = nY;
                pLink.pParent = pParent;
                pLink.nG = nG;
                // Example: cell (2,1) with end (5,5) gives H 3 + 4 = 7.
                pLink.nH = (int)Mathf.Abs(nX - m_ptEndPos.x) + (int)Mathf.Abs(nY - m_ptEndPos.y);
                pLink.nF = pLink.nG + pLink.nH;
                pLink.nIndex = _Coord2Num(nX, nY);
                _Add2Open(pLink);
                pParent.pChild[pParent.nChildCnt++] = pLink;
            }
        }
    }
    /// <summary>
    /// Linear walk along pNext; returns the first node numbered nNum, or null.
    /// </summary>
    private S_Node _CheckList(S_Node pNode, int nNum)
    {
        while (pNode != null)
        {
            if (pNode.nIndex == nNum)
            {
                return pNode;
            }
            pNode = pNode.pNext;
        }
        return null;
    }
    /// <summary>
    /// Inserts pAdd before the first node whose F is equal or greater, so among equal F values the
    /// newest comes first. Example: a list with F 5, 7, 9 plus a new node with F 7 becomes 5, new
    /// 7, 7, 9.
    /// </summary>
    private void _Add2Open(S_Node pAdd)
    {
        S_Node pTmp = m_pOpen;
        S_Node pTail = null;

        //if there is no open node
        if (m_pOpen == null)
        {
            m_pOpen = pAdd;
            m_pOpen.pNext = null;
            return;
        }

        //insert add-node to open list in ascending-order
        while (pTmp != null)
        {
            //if insert-node is big value(F) 
            if (pAdd.nF > pTmp.nF)
            {
                pTail = pTmp;
                pTmp = pTmp.pNext;
            }
            else
            {
                if (pTail != null)
                {
                    pTail.pNext = pAdd;
                    pAdd.pNext = pTmp;
                }
                else
                {
                    S_Node pSwap = m_pOpen;
                    m_pOpen = pAdd;
                    m_pOpen.pNext = pSwap;
                }
                return;
            }
        }

        // The end with AddNode value has big value(F) 
        pTail.pNext = pAdd;
    }
    /// <summary>
    /// One search iteration: take the cheapest open node, stop on no node or on the end cell,
    /// otherwise expand it.
    /// </summary>
    private int _Step()
    {
        m_pBest = _GetBest();

        if (m_pBest == null)
        {
            return -1;
        }
        else if (m_nEndIndex == m_pBest.nIndex)
        {
            return 1;
        }

        _CreateChild(m_pBest);

        return 0;
    }
    /// <summary>
    /// Moves the open head to the front of the closed list and returns it, or null when nothing is
    /// open.
    /// </summary>
    private S_Node _GetBest()
    {
        if (m_pOpen == null)
        {
            return null;
        }

        S_Node pSwap = m_pOpen;
        S_Node pSwap2 = m_pClose;

        m_pOpen = pSwap.pNext;

        m_pClose = pSwap;
        m_pClose.pNext = pSwap2;

        return pSwap;
    }
    /// <summary>
    /// Example: with m_nRows 10, cell (3,2) becomes 2 * 10 + 3 = 23.
    /// </summary>
    private int _Coord2Num(int nX, int nY)
    {
        return nY * m_nRows + nX;
    }
    /// <summary>
    /// Returns 2 for a cell the callback accepts and 1 otherwise, the same for diagonal and
    /// straight steps. Example: a walkable neighbour of a node with G 4 gets G 6.
    /// </summary>
    private int _GetMoveCost(S_Node pNode)
    {
        int nDiagonal = (m_funcIsMoving(pNode.nX, pNode.nY) ? 1 : 0);

        return nDiagonal + 1;
    }
    #endregion
}
